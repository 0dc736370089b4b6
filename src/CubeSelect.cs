/*
 * Recolors a tapped object named Cube red, first restoring the previously tapped one to a fixed
 * color, so this script leaves only its latest pick highlighted.
 */
using UnityEngine;

public class CubeSelect : MonoBehaviour {
	
	GameObject cube;

	void OnEnable() {
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}
		
	void OnDisable() {
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	// Use this for initialization
	void Start () {
		cube = null;
	}

	void On_SimpleTap(Gesture gesture){
		if (gesture.pickedObject != null){
			if (gesture.pickedObject.name == "Cube"){
				// Runs before cube is reassigned, so it recolors the old selection rather than the
				// new one.
				ResteColor();
				cube = gesture.pickedObject;
				cube.GetComponent<Renderer>().material.color = Color.red;
			}
		}
	}

	void ResteColor(){
		if ( cube != null){
			cube.GetComponent<Renderer>().material.color = new Color(0.23529412f,0.56078434f,0.7882353f);
		}
	}

}
