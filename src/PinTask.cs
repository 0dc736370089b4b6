/*
 * Sets up a pin task. Start swaps the old teacher for the new one, caches the player and schedules
 * a hurry-up hint 17 s later. Sit moves the player into a seated pose and records it in playerSit.
 */
using UnityEngine;

public class PinTask : MonoBehaviour
{
    public GameObject sitPosition;
    public GameObject oldTeacher;
    public GameObject teacher;
    public GameObject pinDropPosition;
    public GameObject playerSitPosition;
    public bool playerSit;
    
    private GameObject player;

    void Start()
    {
        player = SingletonForScripts<References>.Instance.player;
        oldTeacher.SetActive(false);
        teacher.SetActive(true);
        Invoke("HurryUpText", 17f);
    }

    void Update()
    {
        
    }
    
    public void Sit()
    {
        // The seat's collider is turned off and the use button hidden once the player sits.
        playerSitPosition.GetComponent<BoxCollider>().enabled = false;
        SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, false);
        player.GetComponent<PlayerController>().isBusy = true;
        player.transform.position = sitPosition.transform.position;
        player.transform.eulerAngles = sitPosition.transform.localEulerAngles;
        player.GetComponent<Animator>().SetBool("sit", true);
        // Nothing here resets playerSit, so it stays true once set.
        playerSit = true;
    }

    void HurryUpText()
    {
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Hurry Up! She will be coming any time soon.", 5f);
    }
}
