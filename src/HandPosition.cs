/*
 * Drives the player's right-hand pickup and drop: IK steers the hand toward target, and the body
 * turns toward the InteractionManager's current pick or use object. PickAnimate starts a pickup by
 * setting isBussyinPicking and lookRotate, fires an animator trigger chosen from the item's tag
 * and name, and advances objectives or refuses with a dialog. PickInHand then either parents the
 * item to RightHand and schedules SetPicked, or drops the held item, and it clears both flags.
 * Grabbed records whether something is held and picks PickInHand's branch.
 */
using UnityEngine;
using System;

public class HandPosition:MonoBehaviour 
{
	/// <summary>
	/// While true, PickAnimate refuses every pickup with a dialog.
	/// </summary>
	public bool JanitorisAround;
	protected Animator animator;
	public bool isActive = false;
	public Transform target;
	public Transform Hand;
	public Transform RightHand;
	[HideInInspector]
	public bool lookRotate;
	[HideInInspector]
	public bool Grabbed;
	// Initialization
	void Start () {
		animator = GetComponent<Animator>();
	}

	// Calculate the IK and apply it to the character
	void OnAnimatorIK() {
		// When this check fails, nothing is written this pass, so the IK weights are not reset
		// here.
		if(animator && isActive && target!=null) {
			// This enables the IK to be calculated. Needs to be 1 to be active
			animator.SetIKPositionWeight(AvatarIKGoal.RightHand,1);
			animator.SetIKRotationWeight(AvatarIKGoal.RightHand,1);	
			// Set the right hands target position
			animator.SetIKPosition(AvatarIKGoal.RightHand, target.position);		
			// Set the right hands target rotation to match the targets rotation
			animator.SetIKRotation(AvatarIKGoal.RightHand, target.rotation);
		}
	}

	void Update()
	{
		if(lookRotate)
		{
			// Both targets are checked in turn; if both are set, the ToUse step starts from the
			// forward the ToPickUp step just produced.
			if(GetComponent<InteractionManager>().ToPickUp!=null)
			{
				Vector3 Targetdir = GetComponent<InteractionManager>().ToPickUp.transform.position -transform.position;
				
				// The turn is capped at 2 radians per second. At 60 fps that is about 0.033 rad
				// per frame. Targetdir keeps its height difference, so the body can tilt as well
				// as turn.
				Vector3 newDir = Vector3.RotateTowards (transform.forward, Targetdir, 2 * Time.deltaTime, 0.0f);
				transform.rotation = Quaternion.LookRotation (newDir);
			}

			if(GetComponent<InteractionManager>().ToUse!=null)
			{
				Vector3 Targetdir = GetComponent<InteractionManager>().ToUse.transform.position -transform.position;

				Vector3 newDir = Vector3.RotateTowards (transform.forward, Targetdir, 2 * Time.deltaTime, 0.0f);
				transform.rotation = Quaternion.LookRotation (newDir);
			}
		}
	}

	public void PickAnimate()
	{
		// Unity's bool conversion treats a missing or destroyed object as false.
		if (!GetComponent<InteractionManager>().ToPickUp)
			return;

		// The sound plays before any refusal check runs, so refused pickups still play it.
		SingeltonBase<SoundManager>.Instance.playOtherSound(4);

		// Set here and cleared at the end of PickInHand; the returns below, which play no pick,
		// clear it themselves.
		GetComponent<InteractionManager>().isBussyinPicking = true;
		if (!Grabbed) {
			lookRotate = true;
		}
		if(JanitorisAround)
		{
			SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Janitor is There",2f);
			GetComponent<InteractionManager>().isBussyinPicking = lookRotate = false;
			return;
		}
		// Both inner branches fire pickitem, so a wrongItem always gets that trigger whatever
		// Grabbed is, and it skips every name check below.
		if (GetComponent<InteractionManager> ().ToPickUp.CompareTag ("wrongItem")) {
			if(GetComponent<InteractionManager> ().ToPickUp.CompareTag ("wrongItem") && !Grabbed)
			{
			animator.SetTrigger ("pickitem");
			}
			else if (GetComponent<InteractionManager> ().ToPickUp.CompareTag ("wrongItem") && Grabbed) {
			animator.SetTrigger ("pickitem");
			}
			
		} else {
			// These name checks are separate ifs, so one name can match several of them. The chips
			// and soap checks ignore case; the others are case-sensitive.
			if(GetComponent<InteractionManager>().ToPickUp.gameObject.name.ToLower().Contains("crowbar"))
			{
				SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
				animator.SetTrigger("pickitem");
				FindObjectOfType<TalkingBehaviour>().HelpIndex=2;
			}
		
			if(GetComponent<InteractionManager>().ToPickUp.gameObject.name.ToLower().Contains("chips"))
			{
				// Chips can be taken only after CafeteriaLevel records that money was drawn.
				// Otherwise the pickup is refused and the flags are cleared.
				if(FindObjectOfType<CafeteriaLevel>().isMoneyDrawnFromATM)
				{
					animator.SetTrigger("pick");
					FindObjectOfType<HandOverChips>().gameObject.GetComponent<SphereCollider>().enabled = true;
					FindObjectOfType<HandOverChips>().transform.GetChild(0).gameObject.SetActive(true);
					FindObjectOfType<TalkingBehaviour>().HelpIndex=3;
				}
				else
				{
					SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"First Draw some money from ATM",3f);
					GetComponent<InteractionManager>().isBussyinPicking = lookRotate = false;
					return;
				}
			}
			if(GetComponent<InteractionManager>().ToPickUp.gameObject.name.ToLower().Contains("soap"))
			{
				animator.SetTrigger("pick");
			}
			if (GetComponent<InteractionManager> ().ToPickUp.gameObject.name.Contains ("PaperBall")&& !Grabbed) {
				animator.SetTrigger ("pickitem");
				FindObjectOfType<ThrowPaperBall>().classRoomTrigger.SetActive(true);
				SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
				
			}
			if (GetComponent<InteractionManager> ().ToPickUp.gameObject.name.Contains ("BananaPeel")&& !Grabbed) {
				animator.SetTrigger ("pickitem");
				GetComponent<InteractionManager> ().ToPickUp.GetComponent<BananaPeel>().playerPosition.SetActive(true);
				SingletonForScripts<ObjectiveManager>.Instance.NextObjective();



				}
			// Holding a Bowl or Sponge ends the method here. If the hands are empty, control falls
			// through to the chain below.
			if (GetComponent<InteractionManager> ().ToPickUp.gameObject.name.Contains ("Bowl") || GetComponent<InteractionManager> ().ToPickUp.gameObject.name.Contains ("Sponge")) {

			if (Grabbed) {
				animator.SetTrigger ("pickitem");
				return;
			} 
		}
		// In this final chain only the first match fires. Any other item, including crowbar, chips
		// and soap, also gets pick from the else, on top of any trigger set above.
		if (GetComponent<InteractionManager> ().ToPickUp.name.Contains ("vacuum")&& !Grabbed) {
				
				animator.SetTrigger ("broomstill");
			}
		else if (GetComponent<InteractionManager> ().ToPickUp.name.Contains ("Pin")&& !Grabbed) {
				// NextObjective runs even when no PinTask is in the scene.
				if(FindObjectOfType<PinTask>())
					FindObjectOfType<PinTask>().pinDropPosition.SetActive(true);
				SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
				animator.SetTrigger ("pick");
			}
		else if (GetComponent<InteractionManager> ().ToPickUp.name.Contains ("Chocolate")&& !Grabbed) {
				if(FindObjectOfType<MakeTeacherHappy>())
					FindObjectOfType<MakeTeacherHappy>().chocolateTrigger.SetActive(true);
				SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
				animator.SetTrigger ("pickitem");
				SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton,false);
			}
		else if (GetComponent<InteractionManager> ().ToPickUp.name.Contains ("FightFruits")&& !Grabbed) {

				animator.SetTrigger ("pickitem");
				SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton,false);
			}
			else {
				animator.SetTrigger ("pick");
			}
			
		}
	}
	
	
	/// <summary>
	/// Toggles on Grabbed: it attaches ToPickUp when the hands are empty, and it drops the held
	/// item otherwise.
	/// </summary>
	public void PickInHand()
	{
		lookRotate = false;
		if (!Grabbed) {
			if(GetComponent<InteractionManager>().ToPickUp)
			{
				// FindChild looks only at direct children named glow or Arrow, and hides those
				// highlight markers once the item is in hand.
				if(GetComponent<InteractionManager>().ToPickUp.transform.FindChild("glow"))
				{
					GetComponent<InteractionManager>().ToPickUp.transform.FindChild("glow").gameObject.SetActive(false);
				}
				if(GetComponent<InteractionManager>().ToPickUp.transform.FindChild("Arrow"))
				{
					GetComponent<InteractionManager>().ToPickUp.transform.FindChild("Arrow").gameObject.SetActive(false);
				}

				PositionRotationBaseOnName(GetComponent<InteractionManager> ().ToPickUp);

				// Turns off the item's own BoxColliders so the held item stops triggering
				// interactions.
				SetTriggerOnOrOff(GetComponent<InteractionManager> ().ToPickUp,false);

				if(!GetComponent<InteractionManager> ().ToPickUp.CompareTag("wrongItem"))
				{
					// Runs a second later by method name. If ToPickUp is cleared in the meantime,
					// SetPicked does nothing.
					Invoke ("SetPicked", 1f);
				}

				Grabbed = true;
			}

		} else if (Grabbed) {
			// Only items with a DropTask are dropped and released. Any other item stays as
			// ToPickUp while Grabbed still turns false.
			if(GetComponent<InteractionManager> ().ToPickUp.GetComponent<DropTask>())
			{
				GetComponent<InteractionManager> ().ToPickUp.GetComponent<DropTask> ().Drop ();
				GetComponent<InteractionManager> ().ToPickUp = null;
			}
			SingletonForScripts<References>.Instance.ShowHideButton (ButtonType.PickupButton, false);
			Grabbed = false;
		}
		// Runs after both branches, so every completed pick or drop frees InteractionManager for
		// the next one.
		GetComponent<InteractionManager>().isBussyinPicking = false;
	}

	/// <summary>
	/// Finishes a pickup: it hides the pickup tutorials, hides the button for DropTask items, and
	/// tells any PickupTask that its item was picked.
	/// </summary>
	void SetPicked()
	{
		if(GetComponent<InteractionManager>().ToPickUp!=null)
		{
			SingletonForScripts<TutorialManager>.Instance.ShowOrHide(_tutorial.PickUp,false);
			if(SingletonForScripts<TutorialManager>.Instance.Level2Tutorial.activeInHierarchy)
				SingletonForScripts<TutorialManager>.Instance.Level2Tutorial.SetActive(false);
			
		if(GetComponent<InteractionManager> ().ToPickUp.GetComponent<DropTask>())
			{
				SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton,false);
			}
			if(GetComponent<InteractionManager> ().ToPickUp.GetComponent<PickupTask>())
			{
				GetComponent<InteractionManager>().ToPickUp.GetComponent<PickupTask>().PickedItem();
			}
			// Paper balls and banana peels stop being the pick target; Throw handles them from
			// here.
			if(GetComponent<InteractionManager>().ToPickUp.name.Contains("PaperBall")
			   || GetComponent<InteractionManager>().ToPickUp.name.Contains("BananaPeel"))
			{
			GetComponent<InteractionManager>().ToPickUp = null;
			}
		}				
		
	}

	/// <summary>
	/// Parents g to RightHand with a pose tuned for each item type. These are else-if branches, so
	/// only the first name that matches applies, and some branches also advance objectives, award
	/// XP or show guidance dialogs.
	/// </summary>
	void PositionRotationBaseOnName(GameObject g)
	{
		if (g.name.Contains ("Papers")) {
			
			g.transform.SetParent (RightHand);
			g.transform.localPosition = new Vector3 (0.0727f, 0.172f, -0.067f);
			g.transform.localEulerAngles = new Vector3 (332.73f, 0.8f, 29.01f);
		} 
		else if (g.name.Contains ("Crowbar")) {
			SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Now avoid janitor and open your locker",6f);
			g.transform.SetParent (RightHand);
			g.transform.localPosition = new Vector3 (0.059f, 0.044f, -0.068f);
			g.transform.localEulerAngles = new Vector3 (282.39f, 263.36f,109.65f);
		}
		else if (g.name.ToLower().Contains ("chips")) {
			SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Now go to your friend and give her chips",4f);
			SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
			g.transform.SetParent (RightHand);
			g.transform.localPosition = new Vector3 (0.092f, 0.206f, 0.087f);
			g.transform.localEulerAngles = new Vector3 (347.53f,346.4f,34.6f);
		}
		else if (g.name.Contains ("CommentPaper")) {
			SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
			FindObjectOfType<XpSystem>().UpdateXpBar(5);
			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton,false);
			g.transform.SetParent (RightHand);
			g.transform.localPosition = new Vector3 (-0.013f, 0.116f, -0.033f);
			g.transform.localEulerAngles = new Vector3 (351.98f,280.08f,9.79f);
		}
		else if (g.name.Contains ("sodaandchocolate")) {
				SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
				FindObjectOfType<XpSystem>().UpdateXpBar(5);
				g.transform.SetParent (RightHand);
				g.transform.localPosition = new Vector3 (-0.013f, 0.116f, -0.033f);
				g.transform.localEulerAngles = new Vector3 (351.98f,280.08f,9.79f);
				SingletonForScripts<References>.Instance.player.GetComponent<Animator>().SetTrigger("Drink");
				Invoke("PlayDrinkingSound",1f);
				FindObjectOfType<DisableTeacher>().taskdone = true;
				Destroy(g.gameObject);


			}
		else if (g.name.ToLower().Contains("soap")) {
			SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Now Go to the Swimming Pool and mix it in",6f);
			g.transform.SetParent (RightHand);
			g.transform.localPosition = new Vector3 (-0.015f, 0.092f, 0.022f);
			g.transform.localEulerAngles = new Vector3 (6.17f,85.04f,359.71f);
		}
		
		else if (g.name.ToLower().Contains ("eraser")) {
			FindObjectOfType<UseRemote>().ErasersPlacementTrigger.SetActive(true);
			SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
			SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Now Go to the classroom no. 2 and place it",6f);
			FindObjectOfType<TalkingBehaviour>().HelpIndex = 2;
			g.transform.SetParent (RightHand);
			g.transform.localPosition = new Vector3 (0f,0.048f,-0.148f);
			g.transform.localEulerAngles = new Vector3 (284.6f ,180f,180f);
		} 
		else if (g.name.Contains ("PaperBall")) {
			
			g.transform.SetParent (RightHand);
			g.transform.localPosition = new Vector3 (-0.09921619f, 0.07601243f, -0.001099901f);
			g.transform.localEulerAngles = Vector3.zero;
		} 
		else if (g.name.Contains ("Pin")) {
			
			g.transform.SetParent (RightHand);
			g.transform.localPosition = new Vector3 (-0.1267f, 0.0347f, 0);
			g.transform.localEulerAngles = new Vector3 (0, 0, 90);
		} 
		else if (g.name.Contains ("BananaPeel")) {
			
			g.transform.SetParent (RightHand);
			g.transform.localPosition = new Vector3 (-0.1267f, 0.0347f, 0);
			g.transform.localEulerAngles = new Vector3 (0, 0, 90);
		} 
		else if (g.name.Contains ("Chocolate")) {
			
			g.transform.SetParent (RightHand);
			g.transform.localPosition = new Vector3 (-0.1267f, 0.0347f, 0);
			g.transform.localEulerAngles = new Vector3 (0, 0, 90);
		}
		else if (g.name.Contains ("Assignment")) {
			
			g.transform.SetParent (RightHand);
			g.transform.localPosition = new Vector3 (-0.095f,0.047f, -0);
			g.transform.localEulerAngles = new Vector3 (0, 0, 0);
		}
		else if (g.name.Contains ("FightFruits")) {
				// With gravity off and its box colliders disabled, the fruit rides the hand.
				// FruitsFight is told which fruit was picked up.
				g.GetComponent<Rigidbody>().useGravity=false;
				foreach(BoxCollider b in g.GetComponents<BoxCollider>())
				{
					b.enabled=false;
				}
			
				
						g.transform.SetParent(RightHand);
						g.transform.localPosition = new Vector3(-0.07602435f,0.04299875f,-0f);
						g.transform.localEulerAngles = new Vector3(0f,0f,90f);
				 	
				if(FindObjectOfType<FruitsFight>())
					FindObjectOfType<FruitsFight>().FruitPickedUp(g);
			}

		else {
			g.transform.SetParent (RightHand);
			g.transform.localPosition = Vector3.zero;
			g.transform.localEulerAngles = Vector3.zero;
		}
	}

	/// <summary>
	/// Affects only BoxColliders on g itself, not those on its children.
	/// </summary>
	void SetTriggerOnOrOff(GameObject g,bool value)
	{
		foreach(BoxCollider b in g.GetComponents<BoxCollider>())
		{
			b.enabled=value;
		}
	}
	public void PlayDrinkingSound()
	{
		SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.PLAYEREATING);
	}
//	for throwable objects
	public void Throw()
	{
		// Each throwable script found in the scene gets Throw called, whichever item is actually
		// held.
		if(FindObjectOfType<ThrowPaperBall>())
		FindObjectOfType<ThrowPaperBall>().Throw();



		if(FindObjectOfType<BananaPeel>())
			FindObjectOfType<BananaPeel>().Throw();


		if(FindObjectOfType<FruitsFight>())
			FindObjectOfType<FruitsFight>().Throw();
				}
}
