/*
 * Sets up the banana-peel throw. StartBehavior zeroes the player's motion, blocks input, snaps the
 * player to playerPosition and advances the objective. Two seconds later, EnableButton makes the
 * peel available to use and shows the Use button.
 */
using UnityEngine;

public class ThrowBananaPeel : MonoBehaviour
{
    public GameObject playerPosition;
    public GameObject bananaPeel;
    public GameObject teacher;
    public GameObject fallCheckTrigger;

    private GameObject player;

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
        player.GetComponent<Animator>().SetFloat("motion", 0);
        player.GetComponent<PlayerController>().isBusy = true;
        player.transform.position = playerPosition.transform.position;
        player.transform.eulerAngles = playerPosition.transform.eulerAngles;
        SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
        Invoke("EnableButton", 2f);
	}

    private void EnableButton()
	{
        // The use target is the peel's parent object, not the peel itself.
        player.GetComponent<InteractionManager>().ToUse = bananaPeel.transform.parent.gameObject;
        SingletonForScripts<References>.Instance.Use.SetActive(true);
	}


}
