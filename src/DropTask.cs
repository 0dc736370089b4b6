/*
 * Places a carried object at DropPosition and notifies whichever task is in the scene. Drop runs
 * once. It hides the pick-up button, unparents the object, positions it, resets its rotation,
 * untags it and hides any "glow" and "Arrow" children of the target. It then checks tasks in a
 * fixed order: BBQTask, WashTask, DropPlantTask, a CookingTask on DropPosition's parent, then
 * PinTask. The first match is notified; if none exists, the current quest is completed.
 */
using UnityEngine;

public class DropTask : MonoBehaviour {

	//	For Collecting SomeThing can desabled
	//	for dropping something needs to drop

	public bool dropaschild;
	public bool onPlaceDrop;
	private bool isDroped;
	public Transform DropPosition; 


	void Start()
	{
		isDroped = false;

	}

	public void Drop()
	{
			
		if (!isDroped) {
			SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton, false);
			transform.SetParent (null);
		
			// onPlaceDrop wins over dropaschild. It keeps the object's x and z and takes only
			// DropPosition's height; dropaschild parents the object at the target's origin;
			// otherwise it moves to the target's world position.
			if (onPlaceDrop) {
				transform.position = new Vector3 (transform.position.x, DropPosition.position.y, transform.position.z);
			} else if (dropaschild) {
				transform.SetParent (DropPosition);
				transform.localPosition = Vector3.zero;
			} else {
				transform.position = DropPosition.position;
			}
			
			transform.localEulerAngles = Vector3.zero;
			isDroped = true;
			transform.gameObject.tag = "Untagged";
			if (DropPosition.transform.FindChild ("glow")) {	
				DropPosition.transform.FindChild ("glow").gameObject.SetActive (false);
			}
			
			if (DropPosition.transform.FindChild ("Arrow")) {	
				DropPosition.transform.FindChild ("Arrow").gameObject.SetActive (false);
			}
			
			// The task branches below can override the placement above, setting position, and
			// sometimes rotation, to the target's again.
			if (FindObjectOfType<BBQTask> ()) {
			
				transform.position = DropPosition.position;
				transform.localEulerAngles = DropPosition.localEulerAngles;
			
				FindObjectOfType<BBQTask> ().HaveMeat = true;
				FindObjectOfType<BBQTask> ().tc.enabled = true;
				FindObjectOfType<BBQTask> ().ShowUseButton ();

			} else if (FindObjectOfType<WashTask> ()) {
				
				transform.position = DropPosition.position;
				transform.localEulerAngles = DropPosition.localEulerAngles;
				
				FindObjectOfType<WashTask> ().hasCloths = true;
				
				SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, true);
				// The clothes object is destroyed two seconds after being handed to WashTask.
				Destroy (this.gameObject, 2f);

			} else if (FindObjectOfType<DropPlantTask> ()) {

				transform.position = DropPosition.position;
				transform.localEulerAngles = Vector3.zero;
			
				FindObjectOfType<DropPlantTask> ().Droped ();
			
			} else if ((DropPosition.parent) && (DropPosition.parent.GetComponent<CookingTask>())) {

				transform.position = DropPosition.position;
				transform.localEulerAngles = Vector3.zero;
			
				DropPosition.parent.GetComponent<CookingTask> ().PanPlaced ();
			}  else if (FindObjectOfType<PinTask> ()) {
				SingletonForScripts<ObjectiveManager>.Instance.NextObjective ();
				FindObjectOfType<PinTask> ().sitPosition.SetActive (true);
			} else {
				// Reached only when none of the listed tasks is found in the scene.
				FindObjectOfType<QuestSystem> ().TaskComplete ();
			}
		}
	}

}
