/*
 * Disables itself on start in any scene that has no VendingMachine.
 */
using UnityEngine;

public class VendingMachineBehaviour : MonoBehaviour 
{
	public GameObject PassCodeObj;

	// Use this for initialization
	void Start()
	{
		if(!FindObjectOfType<VendingMachine>())
		{
			enabled=false;
		}
	}
}
