/*
 * Drives a prank in which the player throws a held banana peel and a teacher walks onto it.
 * StartAnimation only fires the player's throw trigger. Throw detaches the peel, launches it along
 * the player's facing with gravity and both colliders on, then activates the teacher and sends it
 * toward teacherTarget. When the teacher, still walking, enters this object's trigger, it stops
 * and falls, a hurt sound plays half a second later, the player laughs and the quest task
 * completes.
 */
using UnityEngine;

public class BananaPeel : MonoBehaviour
{
    private GameObject player;
    public GameObject playerPosition;
    public GameObject _bananaPeel;
    public GameObject teacher;
    public Transform teacherTarget;
    public float forceValue = 15f;
    private bool thrown;

    // Start is called before the first frame update
    void Start()
    {
        player = SingletonForScripts<References>.Instance.player;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void StartAnimation()
	{
        player.GetComponent<Animator>().SetTrigger("throw");
	}

    public void Throw()
	{
        thrown = true;
        // Clearing the parent lets the peel move under physics on its own instead of following the
        // player's hand.
        _bananaPeel.transform.parent = null;
        _bananaPeel.tag = "Untagged";
        _bananaPeel.GetComponent<Rigidbody>().AddForce(player.transform.forward * forceValue, ForceMode.Impulse);
        _bananaPeel.GetComponent<Rigidbody>().useGravity = true;
        _bananaPeel.transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;
        _bananaPeel.GetComponent<BoxCollider>().enabled = true;
        teacher.SetActive(true);
        teacher.GetComponent<NPCFollow>()._npcAgent.destination = teacherTarget.position;
        teacher.GetComponent<NPCFollow>().StartBehavior();
	}

    private void OnTriggerEnter(Collider collider)
	{
        // The fall reaction runs only while the teacher's startWalking is true, and the next line
        // clears it, so a second trigger entry does not fall, laugh or complete the task again.
        if(collider.CompareTag("LevelsNPC") && collider.name == "Teacher1" && collider.gameObject.GetComponent<NPCFollow>().startWalking)
		{
            collider.gameObject.GetComponent<NPCFollow>().startWalking = false;
            collider.gameObject.GetComponent<Animator>().SetTrigger("fall");
            Invoke("PlaySound", 0.5f);
            player.GetComponent<Animator>().SetTrigger("laughing");
            FindObjectOfType<QuestSystem>().TaskComplete();
		}
	}

    void PlaySound()
    {
        SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.TEACHERGETTINGHURT);
    }
}
