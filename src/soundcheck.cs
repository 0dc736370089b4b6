/*
 * Plays the AudioSource only while sound is enabled. Every physics step it stops the audio if an
 * object tagged LevelExit, LevelComplete or LevelFail exists, and otherwise restarts it once it
 * stops.
 */
using UnityEngine;

public class soundcheck : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (!UserPrefs.isSound)
        {
            GetComponent<AudioSource>().Stop();
        }
	}

    void FixedUpdate()
    {
        if (GameObject.FindGameObjectWithTag("LevelExit") || GameObject.FindGameObjectWithTag("LevelComplete") || GameObject.FindGameObjectWithTag("LevelFail"))
        {
            GetComponent<AudioSource>().Stop();
        }
        else if (!GetComponent<AudioSource>().isPlaying && UserPrefs.isSound)
        {
            GetComponent<AudioSource>().Play();
        }
    }
}
