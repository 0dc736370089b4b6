/*
 * Drives the Animator's hand IK toward two target transforms while blending one shared weight in
 * and out. Unity calls OnAnimatorIK during the IK pass, and that call goes to IK. Each frame the
 * weight moves toward targetWieght when isActiveIK is set and toward zero otherwise. Either way,
 * each assigned hand target keeps getting that weight and its position, plus its rotation when
 * FollowRotation is set, so the hands ease off instead of snapping back.
 */
using UnityEngine;
// this script handles the IK for the player
[RequireComponent(typeof(Animator))]
public class CharacterIK : MonoBehaviour {

	public bool FollowRotation;
	public Transform Hand_Target_R;
	public Transform Hand_Target_L;
	public float weight;
	//For IK Activation 
	public bool isActiveIK;
	public float targetWieght=1f;
	private Animator player_animator;

void Awake ()
	{
	player_animator = GetComponent<Animator>();
	}

void OnAnimatorIK ()
	{
	 IK();
	}

     void IK ()
    {
		// The weight rises at 0.6 per second, so it goes from 0 to the default target of 1 in
		// about 1.7 seconds. One step can overshoot, and the next frame clamps it back.
		if (isActiveIK) {
			if (weight < targetWieght) {
				weight += (Time.deltaTime * 0.6f);
			} else {
				weight = Mathf.Clamp (weight, 0, targetWieght);
			}


			if (Hand_Target_R) {
				player_animator.SetIKPositionWeight (AvatarIKGoal.RightHand, weight);
				if (FollowRotation) {
					player_animator.SetIKRotationWeight (AvatarIKGoal.RightHand, weight);
				}
				player_animator.SetIKPosition (AvatarIKGoal.RightHand, Hand_Target_R.position);
				if (FollowRotation) {
					player_animator.SetIKRotation (AvatarIKGoal.RightHand, Hand_Target_R.rotation);
				}
			}
			if (Hand_Target_L) {
				player_animator.SetIKPositionWeight (AvatarIKGoal.LeftHand, weight);
				if (FollowRotation) {
					player_animator.SetIKRotationWeight (AvatarIKGoal.LeftHand, weight);
				}
				player_animator.SetIKPosition (AvatarIKGoal.LeftHand, Hand_Target_L.position);
				if (FollowRotation) {
					player_animator.SetIKRotation (AvatarIKGoal.LeftHand, Hand_Target_L.rotation);
				}
			}
		}
		else {
			// The weight falls at 0.95 per second, so a full weight of 1 fades out in about 1.05
			// seconds. A step that dips below zero is clamped back to zero on the next frame.
			if (weight > 0) {
				weight -= (Time.deltaTime * .95f);
			} else {
				weight = Mathf.Clamp (weight, 0, targetWieght);
			}


			if (Hand_Target_R) {
				player_animator.SetIKPositionWeight (AvatarIKGoal.RightHand, weight);
				if (FollowRotation) {
					player_animator.SetIKRotationWeight (AvatarIKGoal.RightHand, weight);
				}
				player_animator.SetIKPosition (AvatarIKGoal.RightHand, Hand_Target_R.position);
				if (FollowRotation) {
					player_animator.SetIKRotation (AvatarIKGoal.RightHand, Hand_Target_R.rotation);
				}
			}
			if (Hand_Target_L) {
				player_animator.SetIKPositionWeight (AvatarIKGoal.LeftHand, weight);
				if (FollowRotation) {
					player_animator.SetIKRotationWeight (AvatarIKGoal.LeftHand, weight);
				}
				player_animator.SetIKPosition (AvatarIKGoal.LeftHand, Hand_Target_L.position);
				if (FollowRotation) {
					player_animator.SetIKRotation (AvatarIKGoal.LeftHand, Hand_Target_L.rotation);
				}
			}
		}
	}
}
