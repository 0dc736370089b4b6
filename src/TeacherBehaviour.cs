/*
 * Turns a teacher's head toward the player through animator IK and switches a child detector on or
 * off, which happens only in scenes that contain a VendingMachine.
 */
using UnityEngine;

public class TeacherBehaviour : MonoBehaviour
{
	public GameObject PlayerDetector;
	public bool look;
	public Transform target;
	Animator animator;
	int randomlook;

	void Start()
	{
		// The detector starts off until EnablePlayerDetector turns it on.
		PlayerDetector.SetActive(false);
		animator=GetComponent<Animator>();
	}

	void OnAnimatorIK(int layer)
	{
		// IK applies only after LookTowardsPlayer sets a target, aiming at half weight at a point
		// 2 units above the target's origin.
		if (look)
		{
			animator.SetLookAtWeight(0.5f);
			animator.SetLookAtPosition(target.position + new Vector3(0, 2, 0));
		} 
	}
		
	public void LookTowardsPlayer()
	{
		look=true;
		target=GameObject.FindWithTag("Player").transform;
	}

	public void EnablePlayerDetector()
	{
		if(!FindObjectOfType<VendingMachine>())
		{
			return;
		}
		PlayerDetector.SetActive(true);
	}

	public void DisablePlayerDetector()
	{
		if(!FindObjectOfType<VendingMachine>())
		{
			return;
		}
		PlayerDetector.SetActive(false);
	}
}
