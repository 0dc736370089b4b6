using UnityEngine;

public class CommentPlacement : MonoBehaviour
{
    public GameObject TeacherOld;
    public GameObject TeacherNew;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }
    
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            TeacherOld.SetActive(false);
            TeacherNew.SetActive(true);
            // The swapped-in teacher starts chasing two seconds later. The call is by method name,
            // so renaming StartChase breaks it without an error.
            Invoke("StartChase", 2f);
        } 
    }

    void StartChase()
    {
        // The destination is the player's position at this moment and is set before StartBehavior
        // starts the walk.
        TeacherNew.GetComponent<NPCFollow>()._npcAgent.destination =
                    SingletonForScripts<References>.Instance.player.transform.position;
            TeacherNew.GetComponent<NPCFollow>().StartBehavior();
            TeacherNew.GetComponent<NPCFollow>().chasePlayer = true;
            /*This snippet makes the changed teacher start chasing the player*/
    }
}
