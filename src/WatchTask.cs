/*
 * Seats the player to watch TV, but only once the TV image is active. Seating runs Sit, then Stand
 * after 6 s, then EndTask 2 s later. Otherwise a "Switch on Tv" hint shows, throttled by the
 * dialog flag.
 */
using UnityEngine;

public class WatchTask : MonoBehaviour
{
    /// <summary>
    /// True while the hint is showing; it blocks repeat hints until resetDialog clears it.
    /// </summary>
    bool dialog;
    /// <summary>
    /// Set once seating starts so a second Sit cannot re-seat the player.
    /// </summary>
    bool isWatching;
    public Transform finalposition;

    private void Start()
    {
        isWatching = false;
    }

    public void Sit()
    {
        if (!isWatching && FindObjectOfType<TvTask>().TvImage.activeInHierarchy)
        {
            // The controller is disabled before the teleport, because an enabled
            // CharacterController can override a direct position change; EndTask turns it back on.
            GameObject.FindWithTag("Player").GetComponent<CharacterController>().enabled = false;
            GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = true;
            GameObject.FindWithTag("Player").transform.position = finalposition.position;
            GameObject.FindWithTag("Player").transform.localEulerAngles = finalposition.localEulerAngles;
            GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("sit");
            isWatching = true;
            SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, false);
            Invoke("Stand", 6);
        }
        else
            if (!dialog)
        {
            SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Switch on Tv", 5.0f);
            dialog = true;
            // The hint is closed after 3 s, even though it was opened with a 5-second duration.
            Invoke("resetDialog", 3);
        }
    }

    public void Stand()
    {
        SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
        GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = false;
        GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("stand");
        SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, true);
        Invoke("EndTask", 2);
    }

    void resetDialog()
    {
        dialog = false;
        SingletonForScripts<TutorialManager>.Instance.DialogBox(false, "Switch on Tv", 5.0f);
    }

    public void EndTask()
    {
        GameObject.FindWithTag("Player").GetComponent<CharacterController>().enabled = true;
        FindObjectOfType<QuestSystem>().TaskComplete();
    }
}
