/*
 * Sets teacherInRange to true when any LevelsNPC-tagged collider enters, and nothing here sets it
 * back.
 */
using UnityEngine;

public class TeacherInRange : MonoBehaviour
{
    public bool teacherInRange;

    void OnTriggerEnter(Collider collider)
	{
        if(collider.gameObject.CompareTag("LevelsNPC"))
		{
            teacherInRange = true;
		}
	}
}
