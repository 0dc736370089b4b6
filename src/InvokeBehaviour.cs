/*
 * Keeps NPCs and "class" objects dormant outside this trigger volume. At start it disables every
 * such object's Animator, and for NPCs also AnimalBehaviour and NavMeshAgent. Entering the volume
 * enables them and leaving disables them again. Each tagged object must have an Animator, because
 * it is used without a null check.
 */
using UnityEngine;

public class InvokeBehaviour : MonoBehaviour {

	
	
	
	void Start () {
		// With DontcheckExit set, nothing is disabled at start or on exit, but entering still
		// enables.
		if (DontcheckExit) {
			return;
		}
		
		GameObject[] NPCS = GameObject.FindGameObjectsWithTag ("class");
		foreach(GameObject NPC in NPCS) {
			NPC.GetComponent<Animator>().enabled=false;
		}
		
		GameObject[] NPCS2 = GameObject.FindGameObjectsWithTag ("NPC");
		foreach(GameObject NPC in NPCS2) {
			NPC.GetComponent<Animator>().enabled=false;
			if(NPC.GetComponent<AnimalBehaviour>()) {
				NPC.GetComponent<AnimalBehaviour>().enabled=false;
			}
			if(NPC.GetComponent<NavMeshAgent>()) {
				NPC.GetComponent<NavMeshAgent>().enabled=false;
			}
		}
	}
	
	
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.CompareTag ("NPC")) {
			other.GetComponent<Animator>().enabled=true;
			if(other.GetComponent<AnimalBehaviour>()) {
				other.GetComponent<AnimalBehaviour>().enabled=true;
			}
			
			if(other.GetComponent<NavMeshAgent>()) {
				other.GetComponent<NavMeshAgent>().enabled=true;
			}
		}
		
		if (other.gameObject.CompareTag ("class")) {
			other.GetComponent<Animator>().enabled=true;
		}
	}
	
	public bool DontcheckExit;
	
	/// <summary>
	/// Mirrors OnTriggerEnter exactly, so an NPC that leaves the volume freezes in place until it
	/// re-enters.
	/// </summary>
	void OnTriggerExit (Collider other) {
		if (DontcheckExit) {
			return;
		}
		if (other.gameObject.CompareTag ("NPC")) {
			other.GetComponent<Animator>().enabled=false;
			if(other.GetComponent<AnimalBehaviour>()) {
				other.GetComponent<AnimalBehaviour>().enabled=false;
			}
			
			if(other.GetComponent<NavMeshAgent>()) {
				other.GetComponent<NavMeshAgent>().enabled=false;
			}
		}
		
		if (other.gameObject.CompareTag ("class")) {
			other.GetComponent<Animator>().enabled=false;
		}
	}
}
