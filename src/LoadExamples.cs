/*
 * Loads the Unity level whose name is passed to its public method.
 */
using UnityEngine;

public class LoadExamples : MonoBehaviour {

	public void LoadExample( string level){
		Application.LoadLevel( level);
	}
}
