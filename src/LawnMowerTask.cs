using UnityEngine;

// Tutorial lawn
// Person pick Cutter

public class LawnMowerTask : MonoBehaviour {

	public bool Attached;
	public bool lookRotate;

	public GameObject Leaves;
	public GameObject Smoke;

	private GameObject _player;
	private bool objectiveDone;

	/// <summary>
	/// The same call toggles the mower. Attaching happens after 1 second and, the first time,
	/// advances the objective then. Detaching is immediate.
	/// </summary>
	public void AttachWithPlayer(GameObject player)
	{
		if (!Attached) {
			if(UserPrefs.isSound)
			{
				GetComponent<AudioSource> ().Play ();
			}
			_player = player;
			player.GetComponent<HandPosition>().lookRotate = true;
			Invoke ("Attach", 1f);
			_player.GetComponent<Animator> ().SetTrigger ("cutter");
			Smoke.SetActive (true);
		} else if (Attached) {
			if(UserPrefs.isSound)
			{
				GetComponent<AudioSource> ().Stop ();
			}
			// _player comes from the earlier attach, so this detach branch assumes an attach call
			// came first.
			DeAttach ();
			_player.GetComponent<Animator> ().SetTrigger ("normal");
			Smoke.SetActive (false);
		}
	}

	public void Attach()
	{
		if (!objectiveDone)
			SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
		objectiveDone = true;
		_player.GetComponent<HandPosition>().lookRotate = false; // look rotate will be false;
		transform.SetParent (_player.transform);
		setPosition ();
		Attached = true;
	}

	public void DeAttach()
	{
		transform.SetParent (null);
		Attached = false;
		_player.GetComponent<HandPosition>().lookRotate = false; // look rotate will be false;
	}

	public void LeaveShowHide(bool  value)
	{
		Leaves.SetActive (value);
	}

	void setPosition()
	{
		// This is a fixed hand-relative pose for the mower while it is parented to the player.
		transform.localPosition = new Vector3(0.1f, 0.52f, 1.03f);
		transform.localEulerAngles = new Vector3(270.01f, 123.69f, 0);
	}






}
