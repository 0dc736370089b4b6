/*
 * Runs the bell-ringing scene. At start it swaps the old teacher for the active one and starts its
 * "teaching" animation. RingBell moves and locks the player, aims the right-hand IK at the bell,
 * sends the new NPCs to a target and hides the old ones, then schedules PlaySound at 0.5 s and
 * EndTask at 2 s. EndTask reads the player that RingBell cached, so RingBell must run first.
 */
using UnityEngine;
using UnityEngine.AI;

public class ElectricBell : MonoBehaviour
{
    public Transform playerPosition;
    public Transform npcTarget;
    public GameObject teacherOld;               
    public GameObject teacher;                  
    public GameObject[] npcsOld;
    public GameObject[] npcs;
    /// <summary>
    /// Stays null until RingBell assigns it; EndTask reuses this cached reference.
    /// </summary>
    GameObject player;

    private void Start()
    {
        teacherOld.SetActive(false);
        teacher.SetActive(true);
        teacher.GetComponent<Animator>().SetTrigger("teaching");
    }

    private void Update()
    {

    }

    public void RingBell()                                                      //ckick on electric bell to ring
    {
        player = SingletonForScripts<References>.Instance.player;
        player.transform.position = playerPosition.position;
        player.transform.eulerAngles = playerPosition.eulerAngles;
        player.GetComponent<PlayerController>().isBusy = true;                                                 //player is busy and can't be controlled by keys, but played by animation
        player.GetComponent<CharacterIK>().Hand_Target_R = this.gameObject.transform;
        player.GetComponent<CharacterIK>().isActiveIK = true;                                                  //activate IK for right hand to point to electric bell
        foreach (var npc in npcs)
        {
            // Each NPC in npcs is activated and sent to the same npcTarget position.
            StartNpcBehavior(npc);
        }
        foreach (var npc in npcsOld)
        {
            npc.SetActive(false);
        }
        // Invoke looks methods up by string, so these names must match the method names exactly;
        // the player stays locked with IK on for the full 2 seconds.
        Invoke("PlaySound", 0.5f);
        Invoke("EndTask", 2f);
    }

    private void StartNpcBehavior(GameObject npc)
    {
        // Activation comes before setting the destination because a NavMeshAgent must be active to
        // accept one.
        npc.SetActive(true);
        npc.GetComponent<NPCFollow>()._npcAgent.destination = npcTarget.position;                               //move npc to schoolground
        npc.GetComponent<NPCFollow>().StartBehavior();                                                          //start npc animation (movement)
    }

    void PlaySound()                                                                                    //sound played by sound manager
    {
        SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.SCHOOLBELL);
    }

    void EndTask()                                                                                      //task is complete
    {
        player.GetComponent<CharacterIK>().isActiveIK = false;
        teacher.GetComponent<Animator>().SetTrigger("angry");
        // Rotates 180 degrees about the vertical axis relative to the current facing, so the
        // teacher turns around.
        teacher.transform.Rotate(new Vector3(0, 180, 0));
        SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
        FindObjectOfType<QuestSystem>().TaskComplete();
        // Control is returned last, after the objective and quest have both advanced.
        player.GetComponent<PlayerController>().isBusy = false;
    }
}
