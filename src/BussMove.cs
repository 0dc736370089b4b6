/*
 * While BusMove is set, moves the bus forward along its own z axis at 4 units per second, scaled
 * by frame time, and sets move on every wheel each frame. On the first such frame it also
 * deactivates all kids.
 */
using UnityEngine;

public class BussMove : MonoBehaviour {
    public bool BusMove;
    public Transform finalPoint;
    public WheelRotate[] wheel;
    public GameObject[] kids;
    /// <summary>
    /// Guards hideKids so the kid objects are deactivated only on the first moving frame, not every
    /// frame.
    /// </summary>
    bool kidHide;
	// Use this for initialization
	void Start () {

    }

    // Update is called once per frame
    void Update()
    {

        if (BusMove)
        {
            hideKids();
            foreach (WheelRotate w in wheel)
            {
                w.move = true;
            }
            transform.Translate(Vector3.forward * Time.deltaTime * 4);
        }
    }

    void hideKids()
    {
        if (!kidHide)
        {
            kidHide = true;
            foreach(GameObject g in kids)
            {
                g.SetActive(false);
            }
        }
    }
}
