// Stand-in for the EasyTouch asset (touch gestures): the events and settings the game's scripts use.
// The host raises a touch; the picked object is found as EasyTouch does, by a ray from the main
// camera through the touch against the 3D pickable layers.
using UnityEngine;

public class Gesture
{
	public int fingerIndex;
	public GameObject pickedObject;
	internal Vector3 position;

	// The point at depth z in front of the main camera under the touch.
	public Vector3 GetTouchToWorldPoint(float z)
	{
		Camera cam = Camera.main;
		Ray ray = cam.ScreenPointToRay(position);
		return ray.origin + ray.direction * (z / Vector3.Dot(ray.direction, cam.transform.TransformDirection(Vector3.forward)));
	}
}

public class EasyTouch : MonoBehaviour
{
	public delegate void TouchStartHandler(Gesture gesture);
	public delegate void SimpleTapHandler(Gesture gesture);
	public static event TouchStartHandler On_TouchStart;
	public static event SimpleTapHandler On_SimpleTap;

	static bool autoSelect = true;
	static LayerMask pickable = 1;

	public static void SetEnableAutoSelect(bool enable) => autoSelect = enable;
	public static void SetAutoUpdatePickedObject(bool value) { }
	public static LayerMask Get3DPickableLayer() => pickable;
	public static void Set3DPickableLayer(LayerMask mask) => pickable = mask;

	internal static void Clear()
	{
		On_TouchStart = null;
		On_SimpleTap = null;
		autoSelect = true;
		pickable = 1;
	}

	static Gesture Touch(int finger, Vector3 screenPosition)
	{
		var gesture = new Gesture { fingerIndex = finger, position = screenPosition };
		if (autoSelect && Camera.main != null)
		{
			Ray ray = Camera.main.ScreenPointToRay(screenPosition);
			if (Physics.Cast(ray.origin, ray.direction, out RaycastHit hit, float.MaxValue, pickable)) gesture.pickedObject = hit.collider.gameObject;
		}
		return gesture;
	}

	/// <summary>Host side: a finger touches the screen at a pixel position.</summary>
	public static void RaiseTouchStart(int finger, Vector3 screenPosition) => On_TouchStart?.Invoke(Touch(finger, screenPosition));
	/// <summary>Host side: a finger taps the screen at a pixel position.</summary>
	public static void RaiseSimpleTap(int finger, Vector3 screenPosition) => On_SimpleTap?.Invoke(Touch(finger, screenPosition));
}
