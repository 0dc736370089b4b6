/*
 * Marks one grass or dirt patch that is cleaned by touching it. A trigger from the lawn mower
 * cleans a grass patch, and the player holding a vacuum cleans a dirt patch while locked in its
 * animation. Either way the patch counts once toward LawnTask.Remove, and OnEnd frees the player
 * and destroys the patch. If the player arrives with empty hands, a prompt shows, and
 * OnTriggerExit takes it down.
 */
using UnityEngine;

public class CleanTask : MonoBehaviour {

//	Tutorial Script for cleaning grass and dirt patches

	public bool grass;
	public bool dust;
	public bool dirt;

	/// <summary>
	/// Set as soon as cleaning starts, so repeated trigger contacts during the delay before
	/// destruction are ignored.
	/// </summary>
	private bool clean;

	void OnTriggerEnter(Collider c)
	{
		if (!clean) {
			//		If Lawnmower Trigger
			//		Tutorial Task LawnMower


			if (c.gameObject.transform.name.Contains ("LawnMower") && grass) {
				//		cut Grass with the mower
				if (FindObjectOfType<LawnTask> ()) {
					// Leaves show at once, and HideLeaves hides them 0.5 s later, the same moment
					// OnEnd destroys the patch.
					c.gameObject.GetComponent<LawnMowerTask> ().LeaveShowHide (true);
					clean = true;
					GameObject.FindWithTag ("Player").GetComponent<PlayerController> ().isBusy = true;
					GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetFloat ("motion", 0f);
					FindObjectOfType<LawnTask> ().Remove ();
					Invoke ("HideLeaves", 0.5f);
					Invoke ("OnEnd", 0.5f);
				}
				// A mower contact returns here even when no LawnTask exists, so it never reaches
				// the player checks below.
				return;
			}
			//		Tutorial Dust
			//		Playe with vaccum hoover
			//		play vaccum cleaning Animation
			//		hide vaccum
			//		Off Controls

			if (dirt && c.gameObject.CompareTag ("Player")) {

				if (c.gameObject.GetComponent<InteractionManager>().ToPickUp != null) {
					if (c.gameObject.GetComponent<InteractionManager> ().ToPickUp.name.Contains ("vacuum") && dirt) {
						GameObject.FindWithTag ("Player").GetComponent<PlayerController> ().isBusy = true;
						GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetFloat ("motion", 0f);
						GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetTrigger ("vacuum");
						GameObject.FindWithTag ("Player").GetComponent<InteractionManager> ().ToPickUp.transform.GetChild(0).gameObject.SetActive (true);
						clean = true;
						// The vacuum's first child stays on for 1 s, and OnEnd runs 0.6 s after
						// that.
						Invoke ("HideVacuumair", 1f);
						Invoke ("OnEnd", 1.6f);
					}
				} else if(c.gameObject.CompareTag("Player")) {
					if(grass)
					{
						SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "clean this grass patch", 5f);
					}

					if(dirt)
					{
						SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "clean this dirt patch", 5f);
					}
				}
					
			}
		}
	}

	void OnTriggerExit(Collider c)
	{
		if(c.gameObject.CompareTag("Player"))
		{
			if(grass)
			{
				SingletonForScripts<TutorialManager>.Instance.DialogBox(false, "clean this grass patch", 5f);
			}
			
			if(dirt)
			{
				SingletonForScripts<TutorialManager>.Instance.DialogBox(false, "clean this dirt patch", 5f);
			}
		}
	}

	void HideLeaves()
	{
		// The mower is found through the player's ToUse, not through the collider that entered.
		GameObject.FindWithTag("Player").GetComponent<InteractionManager>().ToUse.gameObject.GetComponent<LawnMowerTask>().LeaveShowHide(false);
		// The cut effect spawns at the patch's x and z, at a fixed height.
		Instantiate (Resources.Load ("Effects/grasscut"), new Vector3 (transform.position.x, -0.174f, transform.position.z), Quaternion.identity);
	}

	void HideVacuumair()
	{
		GameObject.FindWithTag("Player").GetComponent<InteractionManager>().ToPickUp.transform.GetChild(0).gameObject.SetActive (false);
		FindObjectOfType<LawnTask> ().Remove ();
	}

	void OnEnd()
	{
		GameObject.FindWithTag("Player").GetComponent<Animator> ().SetFloat ("motion", 0f);
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy  = false;
		Destroy (this.gameObject);
	}

}
