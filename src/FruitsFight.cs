/*
 * Coordinates the player's side of the fruit fight and keeps the fruit and NPC lists, the held
 * fruit and an on-screen hit counter. FruitPickedUp stores the fruit and shows the use button.
 * ThrowFruit only marks the player busy and starts the throw animation. Throw does the launch and
 * resets the player's hand and interaction state. FriendHit counts hits reported by FruitScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class FruitsFight : MonoBehaviour
{
    private GameObject player;
    public GameObject currentFruit;
    public int hitCount;
    public GameObject[] fruits;
    public GameObject[] npcs;
    public GameObject hitCountText;
    public float forceValue = 13f;

    // Start is called before the first frame update
    void Start()
    {
        player = SingletonForScripts<References>.Instance.player;
        hitCountText.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void FruitPickedUp(GameObject fruit)
	{
        currentFruit = fruit;
        currentFruit.GetComponent<FruitScript>().inHand = true;
        player.GetComponent<InteractionManager>().ToUse = currentFruit;
        SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, true);
	}

    public void ThrowFruit()
    {
        // With no fruit picked up, nothing happens, so the player is not left busy with no throw
        // to follow.
        if(!currentFruit)
		{
            return;
		}
        
        player.GetComponent<PlayerController>().isBusy = true;
        player.GetComponent<Animator>().SetTrigger("throw");
    }

    public void Throw()
	{
        currentFruit.transform.parent = null;
        // The 0.1 share of the up vector tilts the launch slightly upward. With forceValue 13, the
        // impulse is 13 along forward plus 1.3 upward.
        currentFruit.GetComponent<Rigidbody>().AddForce((player.transform.forward+0.1f*player.transform.up) * forceValue, ForceMode.Impulse);
        currentFruit.GetComponent<Rigidbody>().useGravity = true;
        
        foreach(var col in currentFruit.GetComponents<BoxCollider>())
		{
            col.enabled = true;
		}

        currentFruit.GetComponent<FruitScript>()._col.enabled = true;
        player.GetComponent<PlayerController>().isBusy = false;
        player.GetComponent<InteractionManager>().ToPickUp = null;
        player.GetComponent<InteractionManager>().ToUse = null;
        player.GetComponent<HandPosition>().Grabbed = false;
        currentFruit.GetComponent<FruitScript>().inHand = false;
        // The flag lets FruitScript collide with NPCs and count trigger hits until the fruit
        // touches ground.
        currentFruit.GetComponent<FruitScript>().shouldHitNpc = true;
        if(currentFruit.transform.FindChild("glow"))
            currentFruit.transform.FindChild("glow").gameObject.SetActive(true);
        currentFruit = null;
	}

    public void FriendHit()
	{
        hitCount++;
        hitCountText.GetComponent<Text>().text = "Hit Count : " + hitCount;

        // The check is for exactly 4, so the task completes once and later hits only update the
        // text.
        if(hitCount == 4)
		{
            FindObjectOfType<QuestSystem>().TaskComplete();
		}
	}
}
