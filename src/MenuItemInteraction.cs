/*
 * Routes UI button presses to the player's current interaction target. OnButtonPress maps a string
 * to an action; "use" runs UseButton, which reads InteractionManager's ToUse (the object in reach)
 * and ToPickUp (the held object). It tests these against a long series of independent checks, each
 * keyed on a component of ToUse, a name substring or a task found in the scene. Several checks can
 * fire on one press, in written order. DisableEffects strips a used target's cues and hides the
 * use button, and coroutines pace dialog boxes before showing a task UI.
 */
using UnityEngine;
using System.Collections;
using DarkArtsStudios.ScreenshotCreator;
using System;

public class MenuItemInteraction : MonoBehaviour {
	public GameObject PianoUi;
	/// <summary>
	/// Cached in Start from the player held by References. Every handler reads ToUse and ToPickUp
	/// from it at press time, so presses must not be handled before Start has run.
	/// </summary>
	InteractionManager ItManager;
	private void Start () {
		ItManager = SingletonForScripts<References>.Instance.player.GetComponent<InteractionManager> ();
	}
	/// <summary>
	/// _type comes from the pressed button; a string that matches no case falls through the switch
	/// and does nothing.
	/// </summary>
	public void OnButtonPress(string _type)
    {
        switch (_type)
        {
            case "open":
                // The player plays its open animation, and then ToOpen is opened. ToOpen must be
                // set and carry an OpenBehaviour.
                SingletonForScripts<References>.Instance.player.GetComponent<Animator>().SetTrigger("open");
                ItManager.ToOpen.GetComponent<OpenBehaviour>().OpenDoor();
                break;
            case "use":
                UseButton();
                break;
            case "pickup":
                // Picking up is delegated wholly to HandPosition.PickAnimate; nothing is moved
                // here.
                SingletonForScripts<References>.Instance.player.GetComponent<HandPosition>().PickAnimate();
                break;
            case "talk":
                
                // Sound 6 plays only for "talk". The "help" case below takes the same path without
                // it. The talk type is set before Talk_To_NPC so the conversation uses it.
                SingeltonBase<SoundManager>.Instance.playOtherSound(6);
                TalkingBehaviour talk = GameObject.FindWithTag("Player").GetComponent<TalkingBehaviour>();
                talk.Set_CurrentTalkType("greet");
                talk.Talk_To_NPC();
                break;
            case "help":
                TalkingBehaviour talkHint = GameObject.FindWithTag("Player").GetComponent<TalkingBehaviour>();
                talkHint.Set_CurrentTalkType("help");
                talkHint.Talk_To_NPC();
                break;
            case "attack":
                SingletonForScripts<References>.Instance.player.GetComponent<PlayerController>().HitBully();
                break;
        }
	}
    void UseButton()
    {
        // Only for selected levels 0 and 1, the use-button tutorial hint is hidden, and this
        // happens on every use press.
        if (Constants.selectedLevel == 0 || Constants.selectedLevel == 1)
            SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.UseButton, false);

        if (ItManager.ToUse)
        {
            // Ordinary targets lose their glow, arrow and collider at once. While any of these
            // four tasks exists in the scene, that task's branch below calls DisableEffects
            // itself, and only once the right item is held.
            if(!FindObjectOfType<LockerRoom>() && !FindObjectOfType<FetchMedicalBox>() && !FindObjectOfType<GetErasers>() && !FindObjectOfType<MixSoap>())
            DisableEffects();

        }
        if (ItManager.ToPickUp)
        {
            // A held item with a DropTask is dropped even when there is no use target, because
            // this runs before the early return.
            if (ItManager.ToPickUp.GetComponent<DropTask>())
            {
                ItManager.ToPickUp.GetComponent<DropTask>().Drop();
            }
        }
        // Every handler below acts on or through the use target, so without one there is nothing
        // more to do.
        if (!ItManager.ToUse)
            return;
        if (ItManager.ToUse.GetComponent<ElectricBell>())
        {
            ItManager.ToUse.GetComponent<ElectricBell>().RingBell();
        }
        // ThrowPaperBall starts whenever one exists in the scene and any use target is in reach;
        // it does not depend on what ToUse is.
        if (FindObjectOfType<ThrowPaperBall>())
        {
            FindObjectOfType<ThrowPaperBall>().StartBehavior();
        }
        if (ItManager.ToUse.GetComponent<ThrowBananaPeel>())
        {
            ItManager.ToUse.GetComponent<ThrowBananaPeel>().StartBehavior();
        }
        if (ItManager.ToUse.GetComponent<BananaPeel>())
        {
           ItManager.ToUse.GetComponent<BananaPeel>().StartAnimation();
        }
        // Name checks use Contains, so any name holding the substring matches, e.g. "SitPosition
        // (1)". The matching task must also exist in the scene.
        if (ItManager.ToUse.name.Contains("SitPosition"))
        {
            if (FindObjectOfType<PinTask>())
                FindObjectOfType<PinTask>().Sit();
        }
        if (ItManager.ToUse.GetComponent<MeetingTask>())
        {
            ItManager.ToUse.GetComponent<MeetingTask>().TurnElectricityOff();
        }
        if (ItManager.ToUse.name.Contains("DancePosition"))
        {
            if (FindObjectOfType<MakeTeacherHappy>())
                FindObjectOfType<MakeTeacherHappy>().Dance();
        }
        if (ItManager.ToUse.name.Contains("VendingMachineTrigger"))
        {
            if (FindObjectOfType<MakeTeacherHappy>())
                FindObjectOfType<MakeTeacherHappy>().BuyChocolates();
        }
        if (ItManager.ToUse.name.Contains("ChocolateTrigger"))
        {
            if (FindObjectOfType<MakeTeacherHappy>())
                FindObjectOfType<MakeTeacherHappy>().GiveChocolates();
        }
        if (ItManager.ToUse.name.Contains("Assignment"))
        {
            if (FindObjectOfType<StealAssignment>())
                FindObjectOfType<StealAssignment>().Steal();
        }
        if (ItManager.ToUse.name.Contains("DustbinTrigger"))
        {
            if (FindObjectOfType<StealAssignment>())
                FindObjectOfType<StealAssignment>().Dustbin();
        }
        if (ItManager.ToUse.name.Contains("CarTrigger"))
        {
            if (FindObjectOfType<PunctureCar>())
                FindObjectOfType<PunctureCar>().Puncture();
        }
        // FightFruits is matched on the held item rather than on ToUse, yet it still runs only
        // when a use target exists.
        if (ItManager.ToPickUp)
        {
            if (ItManager.ToPickUp.name.Contains("FightFruits"))
            {
                if (FindObjectOfType<FruitsFight>())
                    FindObjectOfType<FruitsFight>().ThrowFruit();
            }
        }
		// The Animator is enabled first, then the "play" state restarts from normalized time 0.
		// With layer -1 the first state of that name on any layer is used.
		if (ItManager.ToUse.GetComponent<Animator> ()) {
			ItManager.ToUse.GetComponent<Animator> ().enabled = true;
			ItManager.ToUse.GetComponent<Animator> ().Play ("play", -1, 0);
		}
		if (ItManager.ToUse.GetComponent<PlayPiano> ()) {
			ItManager.ToUse.GetComponent<PlayPiano> ().Play_Piano ();
		}
		if(ItManager.ToUse.GetComponent<BellTask>()){
			// After 2 seconds the collider and the "glow" child are disabled so the bell can't be
			// used again.
			StartCoroutine (Disable_BoxCollider_and_Glow(ItManager.ToUse, false, 2f));
			// The coroutine holds its own reference to ToUse, so the collider and glow it disables
			// belong to this bell even if the target changes within the 2 seconds.
			ItManager.UseItem ();
			ItManager.ToUse.GetComponent<BellTask> ().RingBell ();
		}
        // Holding a crowbar opens the locker and gives 5 XP; otherwise the objective advances
        // once, guarded by HelpIndex going from 0 to 1. Only a target that opens counts.
        if (FindObjectOfType<LockerRoom>() && ItManager.ToUse.GetComponent<OpenBehaviour>())
        {
            
            if (ItManager.ToPickUp)
            {
                // ToLower makes the match case-insensitive, so a held item named "Crowbar_01"
                // counts.
                if (ItManager.ToPickUp.name.ToLower().Contains("crowbar"))
                {
                    FindObjectOfType<XpSystem>().UpdateXpBar(5);
                    DisableEffects();
                    ItManager.ToUse.GetComponent<OpenBehaviour>().open = true;
                    // Child 0 of the locker is hidden, so the locker must have at least one child.
                    ItManager.ToUse.transform.GetChild(0).gameObject.SetActive(false);
                    FindObjectOfType<LockerRoom>().Open_My_Locker();
                    GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("open");
                }
            }
            else
            {
                if(FindObjectOfType<TalkingBehaviour>().HelpIndex == 0)  SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
                FindObjectOfType<TalkingBehaviour>().HelpIndex = 1;
                // The prompt shows on every empty-handed press, while the objective advances only
                // once.
                SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Find Crowbar", 5f);
            }
        }
        // Holding the medical box completes the fetch; with empty hands the NPC asks for it, and a
        // 200 timer is set each time. Only the fetch target itself counts.
        if (FindObjectOfType<FetchMedicalBox>() && ItManager.ToUse.GetComponent<FetchMedicalBox>())
        {
            
            if (ItManager.ToPickUp)
            {
                if (ItManager.ToPickUp.name.ToLower().Contains("medicalbox"))
                {
                    // The 5 XP and the effect removal happen only when the held item's name
                    // contains "medicalbox" in any case; holding anything else does nothing in
                    // this branch.
                    FindObjectOfType<XpSystem>().UpdateXpBar(5);
                    DisableEffects();
                    ItManager.ToUse.GetComponent<FetchMedicalBox>().MedicalBoxFetched();
                }
            }
            else
            {
                // The message is spoken by the parent of the use target, so a FetchMedicalBox
                // target must have a parent.
                SingletonForScripts<ChatManager>.Instance.ShowDialog(ItManager.ToUse.transform.parent.gameObject, "Plz hurry up find medical box from Admin office for me", PositionSet.down, 5);
                if(FindObjectOfType<TalkingBehaviour>().HelpIndex == 0) SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
                FindObjectOfType<TalkingBehaviour>().HelpIndex = 1;
                FindObjectOfType<TimmerSystem>().SetTimmer(200);
            }
        }
        // If SwapNames is in the scene the jar names are swapped at once. Otherwise the experiment
        // coroutine runs, which waits 4 seconds plus 3 before opening the experiment.
        if (ItManager.ToUse.GetComponent<LabExperimentTrigger>())
        {
            if (FindObjectOfType<SwapNames>())
                FindObjectOfType<SwapNames>().SwapJarNames();
            else
                StartCoroutine(performLabExperiment(3f));
        }
        if (ItManager.ToUse.GetComponent<DancerRoomTrigger>())
        {
            StartCoroutine(DanceRoomDescription());
        }
        if (ItManager.ToUse.GetComponent<BasketBallTrigger>())
        {
            ItManager.ToUse.GetComponent<BasketBallTrigger>().ChangeBasketBallCamera();
        }
        if (ItManager.ToUse.GetComponent<VendingMachineBehaviour>())
        {
            // The menu bar is hidden and made non-interactive before the passcode entry appears,
            // so the two UIs do not overlap.
            GameObject.FindWithTag("MenuBar").GetComponent<CanvasGroup>().alpha = 0;
            GameObject.FindWithTag("MenuBar").GetComponent<CanvasGroup>().interactable = false;
            ItManager.ToUse.GetComponent<VendingMachineBehaviour>().PassCodeObj.SetActive(true);
        }
        if (ItManager.ToUse.GetComponent<BellBehaviour>())
        {
            ItManager.ToUse.GetComponent<BellBehaviour>().RingBell();
        }
        if (ItManager.ToUse.GetComponent<UseRemote>())
        {
            ItManager.ToUse.GetComponent<UseRemote>().TurnOnProjector();
        }
        // Unlike the crowbar and medical box branches, fetching the erasers awards no XP.
        if (FindObjectOfType<GetErasers>() && ItManager.ToUse.GetComponent<GetErasers>())
        {
            if (ItManager.ToPickUp)
            {
                if (ItManager.ToPickUp.name.ToLower().Contains("erasers"))
                {
                    DisableEffects();
                    ItManager.ToUse.GetComponent<GetErasers>().OnErasersFetched();
                }
            }
            else
            {
                SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Fetch Erasers from Admin Office",4f);
            }
        }
        // While PasteNoteInCrushLocker exists, any openable target is opened with no held-item
        // check, and the note task runs.
        if (ItManager.ToUse.GetComponent<OpenBehaviour>() && FindObjectOfType<PasteNoteInCrushLocker>())
        {
            Debug.Log("TeacherLocker");
            ItManager.ToUse.GetComponent<OpenBehaviour>().open = true;
            DisableEffects();
            SingletonForScripts<References>.Instance.player.GetComponent<Animator>().SetTrigger("open");
            FindObjectOfType<PasteNoteInCrushLocker>().PasteNoteinCurshLocker();
        }
        if (ItManager.ToUse.GetComponent<ATMMachineBehaviour>())
        {
            // Reads isBullyBeaten, so a CafeteriaLevel must be in the scene whenever an ATM target
            // is used.
            if (FindObjectOfType<CafeteriaLevel>().isBullyBeaten)
            {
                SingletonForScripts<TutorialManager>.Instance.HideHud();
                ItManager.ToUse    .GetComponent<ATMMachineBehaviour>().PassCodeObj.SetActive(true);
            }
            else
            {
                SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "First Beat the bully to get Atm card", 4f);
            }
        }
        if (ItManager.ToUse.GetComponent<HandOverChips>())
        {
            ItManager.ToUse.GetComponent<HandOverChips>().HandoverChips();
            // The held item is deactivated after the handover, so ToPickUp must be set when a
            // HandOverChips target is used.
            ItManager.ToPickUp.SetActive(false);
        }
        if (ItManager.ToUse.GetComponent<FireAlarmAction>())
        {
            ItManager.ToUse.GetComponent<FireAlarmAction>().UseFireAlarm();
        }
        if (ItManager.ToUse.GetComponent<MixSoap>())
        {
           
            if (ItManager.ToPickUp)
            {
                if (ItManager.ToPickUp.name.ToLower().Contains("soap"))
                {
                    DisableEffects();
                    ItManager.ToUse.GetComponent<MixSoap>().MixSoapInSwimmingPool();
                    // The soap is used up by deactivating the held object after it is mixed in.
                    ItManager.ToPickUp.SetActive(false);
                }
            }
            else
            {
                // With empty hands the objective advances only on the first prompt, when HelpIndex
                // goes from 0 to 1. Each press sends the player to the admin.
                if (FindObjectOfType<TalkingBehaviour>().HelpIndex == 0) SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
                SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Go to the admin room and talk to your admin", 4f);
                FindObjectOfType<TalkingBehaviour>().HelpIndex = 1;
            }
            
        }
        if (ItManager.ToUse.GetComponent<TalkToAdmin>())
        {
            ItManager.ToUse.GetComponent<TalkToAdmin>().AdminCoversation();
        }
        if (ItManager.ToUse.GetComponent<Placehere>())
        {
            // The comment is shown first. Then the target's glow, arrow and collider are removed
            // and the use button is hidden.
            ItManager.ToUse.GetComponent<Placehere>().ShowComment();
            DisableEffects();
        }
    }

    /// <summary>
    /// Shows two instructions and waits 4 seconds, then wait seconds more, before acting on ToUse
    /// as it is at that time. If a target is still in reach, the fake jars give way to the
    /// experiment object and the trigger's box collider is disabled. Otherwise the menu bar is
    /// shown and made interactive again.
    /// </summary>
    IEnumerator performLabExperiment(float wait)
    {
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Mix H2O and SO3 to make H2S04. (Hint! Make H2O first)", 4f);
        yield return new WaitForSeconds(4f);
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Tap on the jar to pick it up)", 3f);
        yield return new WaitForSeconds(wait);
        if (ItManager.ToUse)
        {
            GameObject.FindWithTag("MenuBar").GetComponent<CanvasGroup>().alpha = 0;
            ItManager.ToUse.GetComponent<LabExperimentTrigger>().FakeJars.SetActive(false);
            ItManager.ToUse.GetComponent<LabExperimentTrigger>().ExperimentObj.SetActive(true);
            ItManager.ToUse.GetComponent<LabExperimentTrigger>().GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            GameObject.FindWithTag("MenuBar").GetComponent<CanvasGroup>().alpha = 1;
            GameObject.FindWithTag("MenuBar").GetComponent<CanvasGroup>().interactable = true;
        }
    }
    /// <summary>
    /// Waits, then sets the collider and the "glow" child to the given value, so the same call can
    /// enable or disable them.
    /// </summary>
    IEnumerator Disable_BoxCollider_and_Glow(GameObject obj, bool value, float wait)
	{
		yield return new WaitForSeconds (wait);
		if (obj.GetComponent<BoxCollider> ()) {
			obj.GetComponent<BoxCollider> ().enabled = value;
		}
		if(obj.transform.FindChild("glow")){
			obj.transform.FindChild("glow").gameObject.SetActive(value);
		}
	}

    /// <summary>
    /// Hides the HUD and shows two 4 second messages one after the other. After 8 seconds it
    /// activates the dance UI of whatever ToUse is at that point.
    /// </summary>
    IEnumerator DanceRoomDescription()
    {
        SingletonForScripts<TutorialManager>.Instance.HideHud();
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "You have to perform some dance moves to impress the judges", 4f);
        yield return new WaitForSeconds(4f);
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Read and press the right button according to the description", 4f);
        yield return new WaitForSeconds(4f);
        ItManager.ToUse.GetComponent<DancerRoomTrigger>().DanceObj.SetActive(true);
    }
    /// <summary>
    /// Acts on the current ToUse, which must be set. The "glow" and "Arrow" children are found by
    /// exact name, and any cue or collider that is missing is skipped. Hiding the use button
    /// through References ends the use prompt.
    /// </summary>
    void DisableEffects()
    {
        if (ItManager.ToUse.transform.FindChild("glow"))
        {
            ItManager.ToUse.transform.FindChild("glow").gameObject.SetActive(false);
        }
        if (ItManager.ToUse.transform.FindChild("Arrow"))
        {
            ItManager.ToUse.transform.FindChild("Arrow").gameObject.SetActive(false);
        }
        if (ItManager.ToUse.GetComponent<BoxCollider>())
        {
            ItManager.ToUse.GetComponent<BoxCollider>().enabled = false;
        }
        SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, false);
    }
}
