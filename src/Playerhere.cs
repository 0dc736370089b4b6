using UnityEngine;

public class Playerhere : MonoBehaviour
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
	/// Every player entry completes the task and advances the objective, so repeat entries do both
	/// again.
	/// </summary>
	void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.CompareTag("Player"))
		{
            FindObjectOfType<QuestSystem>().TaskComplete();
            SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
        }
	}
}
