/*
 * A one-shot flag: the first MixSoap call schedules OnEnd after 2 seconds and later calls are
 * ignored. OnEnd frees the player, resets its animator, completes the quest task and advances the
 * objective.
 */
using UnityEngine;

public class isSoapMixed : MonoBehaviour {
	private bool isSoapMixedinSwimmingPool;
    // Use this for initialization
    void Start()
    {
        isSoapMixedinSwimmingPool = false;
	}
    public void MixSoap()
    {
        if (!isSoapMixedinSwimmingPool)
        {
            isSoapMixedinSwimmingPool = true;
            // Invoke finds OnEnd by its string name, so renaming the method breaks the call.
            Invoke("OnEnd", 2);
        }
    }

    void OnEnd()
    {
        GameObject player = GameObject.FindWithTag("Player");
        player.GetComponent<PlayerController>().isBusy = false;
        player.GetComponent<Animator>().SetTrigger("normal");
        print("here");
        FindObjectOfType<QuestSystem>().TaskComplete();
        ObjectiveManager.Instance.NextObjective();

    }
}
