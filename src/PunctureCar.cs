/*
 * Plays the tire-puncture action. Puncture marks the player busy, snaps them to playerPosition's
 * position and rotation, and starts the puncture animation. It then schedules the sound at 3
 * seconds and quest completion at 5 seconds. Invoke finds these methods by their string names, so
 * renaming either method breaks the schedule.
 */
using UnityEngine;

public class PunctureCar : MonoBehaviour
{
    public GameObject car;
    public Transform playerPosition;
    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = SingletonForScripts<References>.Instance.player;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Puncture()
	{
        player.GetComponent<PlayerController>().isBusy = true;
        player.transform.position = playerPosition.position;
        player.transform.eulerAngles = playerPosition.eulerAngles;
        player.GetComponent<Animator>().SetTrigger("puncture");
        Invoke("PlayPunctureSound", 3f);
        Invoke("CompleteLevel", 5f);
	}

    void CompleteLevel()
	{
        FindObjectOfType<QuestSystem>().TaskComplete();
	}

    void PlayPunctureSound()
    {
        SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.TIREPUNCTURE);
    }
}
