using UnityEngine;

/// <summary>
/// Empty component with no state and no event handling.
/// </summary>
public class NPCTalk : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
