using UnityEngine;

/// <summary>
/// On the main camera: keeps it behind its target at LerpDistance and height, turned around the
/// target by RotationY degrees, looking at the target.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	/// <summary>
	/// 3.7 in the open; CameraHitCheck sets 2 while a wall is behind the player.
	/// </summary>
	public float LerpDistance = 3.7f;
	/// <summary>
	/// Degrees added to the target's heading; CameraHitCheck turns its probe by the same angle.
	/// </summary>
	public float RotationY;
	public float height = 1.5f;

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}

		// Heading as a flat direction: y angle 0 faces +z, 90 faces +x.
		double angle = (target.eulerAngles.y + RotationY) * System.Math.PI / 180.0;
		Vector3 heading = new Vector3((float)System.Math.Sin(angle), 0, (float)System.Math.Cos(angle));

		transform.position = target.position - heading * LerpDistance + new Vector3(0, height, 0);
		transform.LookAt(target);
	}
}
