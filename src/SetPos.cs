using UnityEngine;

public class SetPos : MonoBehaviour {


	int Pos;
	// Use this for initialization
	void Start () {
		// Integer Range excludes the max, so sitPos is 1 to 4.
		GetComponent<Animator> ().SetInteger ("sitPos",Random.Range (1, 5));
	
	
}
}
