/*
 * Scripts the paper-ball prank and the chase that follows it. StartBehavior snaps the player to
 * playerPosition, blocks input and plays the throw animation. Throw frees the player and launches
 * the ball along the player's facing with gravity and its collider on. It also activates the
 * parking trigger, advances the objective and swaps the old teacher for the active one. The delays
 * stack from Throw: the hit animation comes at 0.5 s, the hurt sound at 0.8 s and the chase at 8.5
 * s.
 */
using UnityEngine;

public class ThrowPaperBall : MonoBehaviour
{
    public GameObject classRoomTrigger;
    public GameObject parkingTrigger;
    public GameObject paperBall;
    public Transform playerPosition;
    /// <summary>
    /// This impulse of 2.5 is a much softer throw than the fruit fight's 13.
    /// </summary>
    public float forceValue = 2.5f;

    private GameObject player;
    public GameObject teacher;
    public GameObject teacherOld;

    // Start is called before the first frame update
    void Start()
    {
        player = SingletonForScripts<References>.Instance.player;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartBehavior()
    {
        player.transform.position = playerPosition.position;
        player.transform.eulerAngles = playerPosition.eulerAngles;
        player.GetComponent<PlayerController>().isBusy = true;
        player.GetComponent<Animator>().SetTrigger("throw");
    }

    public void Throw()
    {
        player.GetComponent<PlayerController>().isBusy = false;
        paperBall.transform.parent = null;
        paperBall.GetComponent<Rigidbody>().AddForce(player.transform.forward * forceValue, ForceMode.Impulse);
        paperBall.GetComponent<Rigidbody>().useGravity = true;
        paperBall.GetComponent<SphereCollider>().enabled = true;
        parkingTrigger.SetActive(true);
        SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
        teacherOld.SetActive(false);
        teacher.SetActive(true);
        Invoke("GetHit", 0.5f);
    }

    private void GetHit()
    {
        teacher.GetComponent<Animator>().SetTrigger("hit");
        Invoke("StartChase", 8f);
        Invoke("PlaySound", 0.3f);
    }

    void PlaySound()
    {
        SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.TEACHERGETTINGHURT);
    }

    void StartChase()
	{
        // The chase target is the player's position at the moment the chase starts, 8.5 seconds
        // after the throw.
        teacher.GetComponent<NPCFollow>()._npcAgent.destination = player.transform.position;
        teacher.GetComponent<NPCFollow>().StartBehavior();
        teacher.GetComponent<NPCFollow>().chasePlayer = true;
    }
}
