/*
 * Plays piano notes through one AudioSource, which is muted at start unless UserPrefs.isMusic is
 * set.
 */
using UnityEngine;

public class PianoManager : MonoBehaviour
{
    public AudioSource Source;
    public AudioClip[] PianoNodes;
    // Use this for initialization
    void Start()
    {   if(UserPrefs.isMusic)
        Source.mute=false;   
        else
        Source.mute=true; 
    }

    /// <summary>
    /// Keys 1 to 8 map to PianoNodes[0] to [7], and any other number plays nothing. PlayOneShot
    /// lets notes overlap instead of cutting each other off.
    /// </summary>
    public void PlayPiano(int i)
    {
        switch (i)
        {
            case 1:
                Source.PlayOneShot(PianoNodes[0]);
                break;
            case 2:
                Source.PlayOneShot(PianoNodes[1]);
                break;
            case 3:
                Source.PlayOneShot(PianoNodes[2]);
                break;
            case 4:
                Source.PlayOneShot(PianoNodes[3]);
                break;
            case 5:
                Source.PlayOneShot(PianoNodes[4]);
                break;
            case 6:
                Source.PlayOneShot(PianoNodes[5]);
                break;
            case 7:
                Source.PlayOneShot(PianoNodes[6]);
                break;
            case 8:
                Source.PlayOneShot(PianoNodes[7]);
                break;
                        
        }
    }

    public void BackButton(){
      // Finds the scene's InteractionManager on every press and asks it to stop the music.
      FindObjectOfType<InteractionManager>().StopMusic();   
    }
}
