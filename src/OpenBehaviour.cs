/*
 * Swings TargetObj between its starting rotation and a y angle of target_Rotation. The open flag
 * is set when a Player, NPC or LevelsNPC tag enters the trigger and cleared on exit. It can also
 * be set by OpenDoor after 0.6 s or directly by other scripts. Update eases toward the matching
 * pose every frame. Start records the default pose and turns off any child MeshCollider.
 */
using UnityEngine;

public class OpenBehaviour : MonoBehaviour {

	//	Door that opens towards a target rotation while someone is near

	public bool open;
	/// <summary>
	/// Guards OpenDoor so that repeated calls within the 0.6 s delay schedule only one Trigger.
	/// </summary>
	private bool canOpen;
	public Transform TargetObj;
	public float target_Rotation;

	private Vector3 DefaultPos;
	private Vector3 DefaultRot;
	private Vector3 targetPos;
	private Vector3 targetRot;

	void Start()
	{
		DefaultPos = TargetObj.position;
		DefaultRot = TargetObj.localEulerAngles;
		// targetPos starts equal to DefaultPos, so only rotation differs between the two poses.
		targetPos = TargetObj.position;
		targetRot = new Vector3 (TargetObj.localEulerAngles.x, target_Rotation, TargetObj.localEulerAngles.z);

		if (TargetObj.gameObject.GetComponentInChildren<MeshCollider> ()) {
			TargetObj.gameObject.GetComponentInChildren<MeshCollider> ().enabled = false;
		}
	}

	public void OpenDoor()
	{
		if (!canOpen) {
			Invoke ("Trigger", 0.6f);
			canOpen = true;
		}
	}

	void Trigger()
	{
		open = true;
		canOpen = false;
		if (TargetObj.gameObject.GetComponentInChildren<MeshCollider> ()) {
			TargetObj.gameObject.GetComponentInChildren<MeshCollider> ().enabled = false;
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag ("Player") || collider.CompareTag ("NPC") || collider.CompareTag ("LevelsNPC")) {
			open = true;
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if (collider.CompareTag ("Player") || collider.CompareTag ("NPC") || collider.CompareTag ("LevelsNPC")) {
			open = false;
		}
	}

	void Update()
	{
		if (open) {
			// Lerp with Time.deltaTime * 2 closes a share of the remaining gap each frame. At 60
			// frames per second that is about 3.3 %, so the door eases in and slows as it nears
			// the target.
			TargetObj.position = Vector3.Lerp (TargetObj.position, targetPos, Time.deltaTime * 2f);
			// Euler angles are interpolated component by component, so the path follows numeric
			// values, not the shortest turn.
			TargetObj.localEulerAngles = Vector3.Lerp (TargetObj.localEulerAngles, targetRot, Time.deltaTime * 2f);
		}

		if (!open) {
			TargetObj.position = Vector3.Lerp (TargetObj.position, DefaultPos, Time.deltaTime * 2f);
			TargetObj.localEulerAngles = Vector3.Lerp (TargetObj.localEulerAngles, DefaultRot, Time.deltaTime * 2f);
		}
	}
}
