using UnityEngine;

public class TeacherFollowing : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider collider)                                  //collider on teacherLocker
    {
        if (collider.tag.Equals("Player"))                                          //teacher stops when touches player
        {
            // The teacher stops walking and turns to the player before the failure is reported.
            GetComponent<NPCFollow>().startWalking = false;
            gameObject.transform.LookAt(SingletonForScripts<References>.Instance.player.transform);        //teacher looks at player
            SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "You were supposed to avoid teacher and wait untill teacher goes out.", 5.0f);
            // Every contact with the player fails the task; nothing here stops a second contact
            // from failing it again.
            FindObjectOfType<QuestSystem>().TaskFail();                             //task is failed because teacher
        }
    }
}
