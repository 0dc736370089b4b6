/*
 * Starts a sleeping scene as soon as the object starts: the player's capsule collider is turned
 * off, the Sleep animation plays and input is blocked. After 5 seconds the player is freed. At 20
 * seconds the old teacher is swapped for the active one, which faces the player and starts
 * chasing.
 */
using UnityEngine;

public class SleepingBehavior : MonoBehaviour
{
	public GameObject Teacher;
	public GameObject TeacherOld;
	public GameObject Student;
	/// <summary>
	/// The chase destination is read from this assigned field, while the other steps use the
	/// References player.
	/// </summary>
	public GameObject player;

	// Start is called before the first frame update
	void Start()
	{
		SingletonForScripts<References>.Instance.player.GetComponent<CapsuleCollider>().enabled = false;
		SingletonForScripts<References>.Instance.player.GetComponent<Animator>().SetTrigger("Sleep");
		SingletonForScripts<References>.Instance.player.GetComponent<PlayerController>().isBusy = true;
        
		Invoke("FreePlayer", 5f);
        Invoke("LookPlayer", 20f);
	}

    void LookPlayer()
	{
		TeacherOld.SetActive(false);
        Teacher.SetActive(true);
		Teacher.gameObject.transform.LookAt(SingletonForScripts<References>.Instance.player.transform);
		Teacher.GetComponent<NPCFollow>().StartBehavior();
		Teacher.GetComponent<NPCFollow>().chasePlayer = true;
		Teacher.GetComponent<NPCFollow>()._npcAgent.destination = player.transform.position;
	}

    void FreePlayer()
	{
        SingletonForScripts<References>.Instance.player.GetComponent<PlayerController>().isBusy = false;
	}
}
