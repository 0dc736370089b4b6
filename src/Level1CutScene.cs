/*
 * Plays a scripted exit scene. Update eases both doors toward a local Y angle of 35 while OpenDoor
 * is set, and back to 0 otherwise. getOutSide triggers the exit animations and opens and closes
 * the doors. It enables navigation on the girl and then the mother, shows their dialogue, sends
 * the girl to SchoolTarget, and destroys this object 17.3 seconds after starting.
 */
using UnityEngine;
using System.Collections;

public class Level1CutScene : MonoBehaviour
{
    public GameObject  Girl,Mother,Door1,Door2;
    public Transform SchoolTarget;
    bool OpenDoor;
	void Start ()
    {
	
	}
    void Update()
    {
        if (OpenDoor)
        {
            // Each frame covers deltaTime * 4 of the remaining gap, about 6.7% at 60 frames per
            // second, so the door eases toward its angle. The X angle is kept and Z is forced to
            // 0.
            Door1.transform.localEulerAngles = Vector3.Lerp(Door1.transform.localEulerAngles, new Vector3(Door1.transform.localEulerAngles.x, 35, 0), Time.deltaTime * 4);
            Door2.transform.localEulerAngles = Vector3.Lerp(Door2.transform.localEulerAngles, new Vector3(Door2.transform.localEulerAngles.x, 35, 0), Time.deltaTime * 4);
        }
        else
        {
            Door1.transform.localEulerAngles = Vector3.Lerp(Door1.transform.localEulerAngles, new Vector3(Door1.transform.localEulerAngles.x, 0, 0), Time.deltaTime * 4);
            Door2.transform.localEulerAngles = Vector3.Lerp(Door2.transform.localEulerAngles, new Vector3(Door2.transform.localEulerAngles.x, 0, 0), Time.deltaTime * 4);

        }
    }
    IEnumerator getOutSide()
    {
        yield return new WaitForSeconds(1);
        Girl.GetComponent<Animator>().SetTrigger("outside");
        Mother.GetComponent<Animator>().SetTrigger("outside");
        yield return new WaitForSeconds(0.3f);
        OpenDoor = true;
        // The girl starts moving 0.3 s after the exit trigger, while the doors are opening.
        Girl.GetComponent<NavMeshAgent>().enabled = true;
        Girl.GetComponent<AnimalBehaviour>().enabled = true;
        yield return new WaitForSeconds(2.5f);
        OpenDoor = false;
        yield return new WaitForSeconds(0.5f);
        Mother.GetComponent<NavMeshAgent>().enabled = true;
        Mother.GetComponent<AnimalBehaviour>().enabled = true;
        yield return new WaitForSeconds(4f);
        FindObjectOfType<ChatManager>().ShowDialog(Mother, "Best of luck sweet heart !", PositionSet.left, 3);
        yield return new WaitForSeconds(2f);
        FindObjectOfType<ChatManager>().ShowDialog(Girl, "Mom, don’t worry. I can take care of myself now!", PositionSet.right, 6);
        yield return new WaitForSeconds(4f);
        // PointsArray must be assigned before SetNextPoint so that the girl heads toward the
        // school.
        Girl.GetComponent<AnimalBehaviour>().PointsArray = SchoolTarget;
        Girl.GetComponent<AnimalBehaviour>().SetNextPoint();
        yield return new WaitForSeconds(3f);
        // Destroying this object also ends the door easing in Update.
        Destroy(gameObject);
    }
}
