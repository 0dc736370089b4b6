// Stand-in for EasyTouch's sample script FingerTouch (the marker a touch spawns): it keeps the finger.
using UnityEngine;

public class FingerTouch : MonoBehaviour
{
	internal int finger = -1;
	public void InitTouch(int ind) => finger = ind;
}
