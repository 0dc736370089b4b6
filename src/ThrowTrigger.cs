/*
 * When the player enters this trigger, the teacher referenced by ThrowPaperBall stops walking and
 * the quest task completes. The trigger then deactivates itself.
 */
using UnityEngine;

public class ThrowTrigger : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            FindObjectOfType<ThrowPaperBall>().teacher.GetComponent<NPCFollow>().startWalking = false;
            FindObjectOfType<QuestSystem>().TaskComplete();
            gameObject.SetActive(false);
        }
    }
}
