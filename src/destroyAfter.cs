/*
 * Destroys its own GameObject secondsToDestroy seconds after Start, using the value held then.
 */
using UnityEngine;

public class destroyAfter : MonoBehaviour {
	
	public float secondsToDestroy;	

	void Start () {

		Destroy (gameObject, secondsToDestroy);		
	}

	void Update () {

	}
}
