/*
 * Disables itself at start when FindObjectOfType finds no active ATMMachineBehaviour.
 */
using UnityEngine;

public class ATMMachineBehaviour : MonoBehaviour
{
    public GameObject PassCodeObj;
	
	void Start ()
    {
		if(!FindObjectOfType<ATMMachineBehaviour>())
        {
            enabled = false;
        }
	}
	
	void Update ()
    {
		
	}
}
