/*
 * When a touch starts without picking any object, spawns a copy of touchGameObject at the touch's
 * world point and gives its FingerTouch the finger index.
 */
using UnityEngine;

public class MutliFingersScreenTouch : MonoBehaviour {

	public GameObject touchGameObject;
	
	void OnEnable() {
		EasyTouch.On_TouchStart += On_TouchStart;
	}
	
	void OnDisable() {
		EasyTouch.On_TouchStart -= On_TouchStart;
	}

	void On_TouchStart( Gesture gesture){
		if ( gesture.pickedObject == null){
			Vector3 wp = gesture.GetTouchToWorldPoint(5);

			GameObject instance = (GameObject)Instantiate( touchGameObject,wp, Quaternion.identity);
			instance.GetComponent<FingerTouch>().InitTouch( gesture.fingerIndex);
		}
	}
}
