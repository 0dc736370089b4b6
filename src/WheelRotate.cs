using UnityEngine;

public class WheelRotate : MonoBehaviour {

    public bool move;
	
	// Update is called once per frame
	void Update () {
        // Turns 3 degrees per frame, so the wheel speed depends on the frame rate.
        if (move)
        {
            transform.Rotate(3, 0, 0);
        }
        else
        {
            transform.Rotate(0, 0, 0);
        }
	}
}
