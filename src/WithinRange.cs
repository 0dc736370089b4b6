using UnityEngine;

public class WithinRange : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// A player entry shows the hint and gives the teacher a new target 5 seconds later.
    /// </summary>
    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.CompareTag("Player"))
		{
            SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Wait untill teacher goes away from locker room.", 4f);
            Invoke("SetTeacherTarget", 5f);
		}

        // An NPC entry removes this trigger, and Unity drops a pending SetTeacherTarget invoke
        // when its object is destroyed.
        if (c.gameObject.CompareTag("LevelsNPC"))
		{
            Destroy(gameObject);
		}
    }

    public void SetTeacherTarget()
	{
        FindObjectOfType<TeachersLocker>().SetTeacherTarget();
	}
}
