/*
 * Tracks what the player's trigger collider is touching and exposes it as targets (ToPickUp,
 * ToUse, ToOpen, ToTalk, ToHelp, ToHit) for other scripts, while showing and hiding the matching
 * on-screen buttons. OnTriggerEnter fills targets and shows buttons by tag; OnTriggerExit clears
 * them, except for items still held (HandPosition.Grabbed) or while isBussyinPicking is set. Doors
 * open automatically on contact, with the conference door gated by bell or fire-alarm progress.
 * DestroyOnNewTask wipes every target and button between tasks.
 */
using UnityEngine;

public class InteractionManager : MonoBehaviour {
	/// <summary>
	/// When true, OnTriggerExit returns immediately, so no target or button is cleared while a
	/// pickup is in progress.
	/// </summary>
	public bool isBussyinPicking;
	
	public bool Using = false, Picking = false, Opening = false, talking = false;
	
	public GameObject ToUse;
	public GameObject ToPickUp;
	public GameObject ToOpen;
	public GameObject ToTalk;
	public GameObject ToHelp;
	public GameObject ToHit;
	/// <summary>
	/// Set for 2 seconds after a door is opened; while set, touching an OpenItem is ignored
	/// entirely.
	/// </summary>
	private bool isDoorOpened;
	
	void Start ()	{
		isDoorOpened = false;
	}

    void ResetDoorOpenValue()
    {
        isDoorOpened = false;
    }

    /// <summary>
    /// Opens ToOpen only if its OpenBehaviour reports closed, then schedules ResetDoorOpenValue so
    /// the same or another door can trigger again after 2 seconds.
    /// </summary>
    void DoorAction()
    {
        if (!ToOpen.GetComponent<OpenBehaviour>().open)
        {
            //play door opening sound here
            SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.DOOR_OPENING_SOUND);
            isDoorOpened = true;
            ToOpen.GetComponent<OpenBehaviour>().OpenDoor();
            Invoke("ResetDoorOpenValue", 2);
        }
    }
	
	/// <summary>
	/// Each tag check below is independent, so one collider can hit several branches in order; for
	/// example, a UseItem entered while ToPickUp is null takes the first UseItem branch only.
	/// </summary>
	void OnTriggerEnter(Collider c)	{
        if ((c.gameObject.CompareTag("PickupItem")) && (!GetComponent<HandPosition>().Grabbed))
        {
			ShowPickUpTutorial();
			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton, true);
			ToPickUp = c.gameObject;
		}

		if ((c.gameObject.CompareTag("wrongItem")) && (!GetComponent<HandPosition>().Grabbed)) {
			
			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton, true);
			ToPickUp = c.gameObject;
		}

        // The conference door never opens in the bell branch; only the fire-alarm branch calls
        // DoorAction. If a MeetingRoomTrigger exists, a BellBehaviour must also exist or the bell
        // check throws.
        if ((c.gameObject.CompareTag("OpenItem"))  && !isDoorOpened)
        {
            ToOpen = c.gameObject;
            ShowOpenTutorial();
            if (ToOpen.name.ToLower().Contains("conference"))
            {
                if ((FindObjectOfType<MeetingRoomTrigger>()) && !FindObjectOfType<BellBehaviour>().isBellRinged)
                {
                    SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.DOOR_OPENING_SOUND);
                    SingletonForScripts<TutorialManager>.Instance.HideDialog();
                    SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "First ring the bell to distract Hall Monitor", 4.0f);
                }
                if ((FindObjectOfType<FireAlarmAction>()) )
                {
                    if (FindObjectOfType<FireAlarmAction>().isFireAlarmUsed)
                    {
                        SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.DOOR_OPENING_SOUND);
                        DoorAction();
                        // HelpIndex selects which help line TalkingBehaviour and the NPC use; 2
                        // once the alarm has been used, 1 before.
                        FindObjectOfType<TalkingBehaviour>().HelpIndex = 2;
                    }
                    else
                    {
                        FindObjectOfType<TalkingBehaviour>().HelpIndex = 1;
                        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "First Use Fire Alarm to move teachers out", 4.0f);
                    }
                }
            }
            else
            {
                DoorAction();
            }
		}
		
		// With nothing picked up, any UseItem offers the Use button.
		if ((c.gameObject.CompareTag("UseItem")) && ToPickUp == null) {
			ShowUseTutorial();
			
			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, true);
			ToUse = c.gameObject;
		}
		
		if ((c.gameObject.CompareTag("UseItem")) && ToPickUp != null) {
            // Only the listed carried items switch the prompt from Pickup to Use. Some names are
            // lowercased before matching and some are not: an item named "Crowbar_2" matches
            // "crowbar", but "commentpaper" does not match the case-sensitive "CommentPaper".
            if ((ToPickUp.name.ToLower().Contains("crowbar")) || (ToPickUp.name.ToLower().Contains("medicalbox")) || (ToPickUp.name.Contains("CommentPaper")) || (ToPickUp.name.Contains("Chocolate")) || (ToPickUp.name.Contains("Assignment")) || (ToPickUp.name.ToLower().Contains("erasers")) || (ToPickUp.name.ToLower().Contains("chips")) || (ToPickUp.name.ToLower().Contains("soap")))
            {
				SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton, false);
				SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, true);
				ToUse = c.gameObject;
			}
		}
		
		// dropPlace
		if ((c.gameObject.CompareTag("dropPlace"))  && ToPickUp!=null) {
            SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton, true);
			
		}
		
		// ToTalk and ToHelp are filled only when empty, so the first non-bully NPC entered stays
		// the target until an NPC exit clears them. Both checks need an AnimalBehaviour on the
		// collider.
		if(c.gameObject.CompareTag("NPC") && ToTalk == null && c.GetComponent<AnimalBehaviour>() && !c.GetComponent<AnimalBehaviour>().isBully) {
			ShowTalkTutorial();
			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.TalkButton, true);
			ToTalk = c.gameObject;
		}
		
		if(c.gameObject.CompareTag("NPC")  && ToHelp == null && c.GetComponent<AnimalBehaviour>() && !c.GetComponent<AnimalBehaviour>().isBully) {
			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.HelpButton, true);
			ToHelp = c.gameObject;
		}



        // Bullies get the Attack button, and ToHit is overwritten by each new bully entered.
        if (c.gameObject.CompareTag("NPC")  && c.GetComponent<AnimalBehaviour>() && c.GetComponent<AnimalBehaviour>().isBully)
        {
            SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.AttackButton, true);
            ToHit = c.gameObject;
        }
		
	}

	
	void OnTriggerExit (Collider c) {
		
		if (isBussyinPicking) {
			return;
		}

        // Held items are skipped here, so a carried object keeps its ToPickUp reference after the
        // player walks away from its pickup spot.
        if ((c.gameObject.CompareTag("wrongItem")) && (!GetComponent<HandPosition>().Grabbed)) {

			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton, false);
			Picking = false;
			ToPickUp = null;
		}

        if ((c.gameObject.CompareTag("PickupItem")) && (!GetComponent<HandPosition>().Grabbed))
        {
			HidePickUpTutorial();
			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton, false);
			Picking = false;
			ToPickUp = null;
		}

		if(c.gameObject.CompareTag("OpenItem")) {
			HideOpenTutorial();
			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.OpenButton, false);
			Opening = false;
			ToOpen = null;
		}
		if(c.gameObject.CompareTag("UseItem")) {
			HideUseTutorial();
			
			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, false);
			Using = false;
			ToUse = null;
		}
		
		// Leaving any NPC clears all three NPC targets, even if another NPC is still inside the
		// trigger.
		if(c.gameObject.CompareTag("NPC")) {
			HideTalkTutorial();
			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.TalkButton, false);
			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.HelpButton, false);
			talking = false;
			ToTalk = null;
			ToHelp = null;
			ToHit = null;
		}
		
		// Hides the Pickup button shown on entering a drop place, but only while something is
		// still held.
		if ((c.gameObject.CompareTag("dropPlace"))  && ToPickUp!=null) {
            SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton, false);
		}
	}
	
	/// <summary>
	/// ToUse must already be set by OnTriggerEnter; the optional "glow" child on it is switched off
	/// to mark it as used.
	/// </summary>
	public void UseItem () {
		GetComponent<Animator>().SetTrigger("pick");
		SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.UseButton, false);

        if (GetComponent<InteractionManager>().ToUse.transform.FindChild("glow"))
        {
            GetComponent<InteractionManager>().ToUse.transform.FindChild("glow").gameObject.SetActive(false);
        }
		SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, false);
	}
	
	/// <summary>
	/// The tutorial helpers below act only when selectedLevel is 0 or 1; on other levels they do
	/// nothing.
	/// </summary>
	private void ShowPickUpTutorial() {
		if (Constants.selectedLevel == 0 || Constants.selectedLevel == 1) {
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.PickUp, true);
		}
	}
	
	private void HidePickUpTutorial() {
		if (Constants.selectedLevel == 0 || Constants.selectedLevel == 1) {
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.PickUp, false);
		}
	}
	
	private void ShowOpenTutorial() {
		if (Constants.selectedLevel == 0 || Constants.selectedLevel == 1) {
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.Open, true);
		}
	}
	
	private void HideOpenTutorial() {
		
		if (Constants.selectedLevel == 0 || Constants.selectedLevel == 1) {
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.Open, false);
		}
	}
	
	private void ShowUseTutorial() {
		
		if (Constants.selectedLevel == 0 || Constants.selectedLevel == 1) {
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.UseButton, true);
		}
	}
	
	private void HideUseTutorial() {
		
		if (Constants.selectedLevel == 0 || Constants.selectedLevel == 1) {
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.UseButton, false);
		}
	}
	
	private void ShowTalkTutorial() {
		
		if (Constants.selectedLevel == 0 || Constants.selectedLevel == 1) {
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.Talk, true);
		}
	}
	
	private void HideTalkTutorial() {
		
		if (Constants.selectedLevel == 0 || Constants.selectedLevel == 1) {
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.Talk, false);
		}
	}
	
	public void StartMusic () {
	}
	
	/// <summary>
	/// Frees the player and ends piano play on whichever PianoTask or PlayPiano exists in the
	/// scene; either may be absent.
	/// </summary>
	public void StopMusic () {
		GetComponent<PlayerController>().isBusy = false;
		
		if (FindObjectOfType<PianoTask> ()) {
			FindObjectOfType<PianoTask> ().EndPianoPlay();
		}
		
		if (FindObjectOfType<PlayPiano> ()) {
			FindObjectOfType<PlayPiano> ().EndPianoPlay();
		}
	}
	
	/// <summary>
	/// Clears the interaction state for the next task: releases the grab, destroys the scene
	/// objects held in ToUse, ToPickUp and ToOpen rather than only dropping the references, and
	/// drops the talk and help references.
	/// </summary>
	public void DestroyOnNewTask () {
		GetComponent<HandPosition>().Grabbed = false;
		if (ToUse!= null) {
			Destroy(ToUse);
		}
		
		if (ToPickUp!= null) {
			Destroy(ToPickUp);
		}
		
		if (ToOpen!= null) {
			Destroy(ToOpen);
		}
		
		if (ToTalk!= null) {
			ToTalk = null;
		}
		
		if (ToHelp!= null) {
			ToHelp = null;
		}
		
		// Clears any pending "normal" trigger so it does not fire into the next task's animation.
		GetComponent<Animator>().ResetTrigger("normal");
		
		
		SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.OpenButton, false);
		SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, false);
		SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton, false);
		SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.TalkButton, false);
		SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.HelpButton, false);

        SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.AttackButton, false);
		HideOpenTutorial();
		HidePickUpTutorial();
		HideUseTutorial();
	}
	
	
}
