/*
 * Runs an NPC through a fetch-and-throw loop in the fruit fight, only while startBehavior is true.
 * In fruit mode it picks a random fruit that no one holds and walks to it. Entering that fruit's
 * trigger attaches the fruit to rightHand and switches to human mode. In human mode it picks
 * another NPC at random and follows it. Within 2.2 units it stops and starts the throw animation.
 * Throw then launches the fruit and clears fruitTarget, humanTarget, isHumanTarget and throwing,
 * so the next frame starts the loop over.
 */
using System;
using UnityEngine;

public class FruitsFightNpcController : MonoBehaviour
{
    public GameObject fruitTarget;
    public GameObject humanTarget;
    public bool isHumanTarget;
    private NavMeshAgent _navMeshAgent;
    public bool startBehavior;
    public Transform rightHand;
    public bool throwing;
    public float forceValue = 13f;

    void Awake()
    {
        _navMeshAgent = GetComponent<NavMeshAgent>();
    }

    // Start is called after the Awake function
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(startBehavior)
		{
			if (!isHumanTarget && !fruitTarget)
			{
				GetFruitTarget();
			}

			if (!isHumanTarget && fruitTarget)
			{
				// The fruit is in a hand other than this NPC's right hand, so it has been taken
				// and a new target is chosen.
				if (fruitTarget.GetComponent<FruitScript>().inHand && fruitTarget.transform.parent != rightHand)
				{
					GetFruitTarget();
				}

				// A motion value of zero or less also forces a new pick, after first detaching the
				// current fruit from any parent.
				if (GetComponent<Animator>().GetFloat("motion") <= 0)
				{
					fruitTarget.transform.parent = null;
					GetFruitTarget();
				}
			}

			if (isHumanTarget && !humanTarget)
			{
				GetHumanTarget();
			}

			// throwing is set once the throw starts and is cleared only in Throw.
			if (isHumanTarget && humanTarget && !throwing)
			{
				_navMeshAgent.destination = humanTarget.transform.position;
				// The 2.2 threshold is the throwing range. For example, at 2.0 units remaining the
				// NPC stops walking and begins the throw.
				if (_navMeshAgent.remainingDistance < 2.2f)
				{
					throwing = true;
					GetComponent<NPCFollow>().startWalking = false;
					StartThrowAnimation();
				}
			}
		}
    }

    private void GetFruitTarget()
    {
        int index;

        // Range with integer bounds excludes the maximum, so every index is valid. The loop
        // repeats until it lands on a fruit whose inHand is false.
        do
        {
            index = UnityEngine.Random.Range(0, FindObjectOfType<FruitsFight>().fruits.Length);
        } while (FindObjectOfType<FruitsFight>().fruits[index].GetComponent<FruitScript>().inHand);

        fruitTarget = FindObjectOfType<FruitsFight>().fruits[index];
        _navMeshAgent.destination = fruitTarget.transform.position;
        GetComponent<NPCFollow>().StartBehavior();
    }

    private void GetHumanTarget()
    {
        int index;

        // This rerolls until the pick is not this NPC, so npcs must hold at least one other entry.
        do
        {
            index = UnityEngine.Random.Range(0, FindObjectOfType<FruitsFight>().npcs.Length);
        } while (FindObjectOfType<FruitsFight>().npcs[index] == this.gameObject);
        humanTarget = FindObjectOfType<FruitsFight>().npcs[index];
        _navMeshAgent.destination = humanTarget.transform.position;
        GetComponent<NPCFollow>().StartBehavior();
    }

    private void OnTriggerEnter(Collider collider)
	{
        if(collider.name.Contains("FightFruits") && collider.gameObject == fruitTarget)
		{
			GetComponent<NPCFollow>().startWalking = false;
			fruitTarget.GetComponent<Rigidbody>().useGravity = false;
			if (fruitTarget.transform.FindChild("glow"))
				fruitTarget.transform.FindChild("glow").gameObject.SetActive(false);
			fruitTarget.transform.SetParent(rightHand);
			// A fixed local offset and a 90-degree roll seat the fruit in the hand. inHand then
			// stops other NPCs from targeting it.
			fruitTarget.transform.localPosition = new Vector3(-0.07602435f, 0.04299875f, 0);
			fruitTarget.transform.localEulerAngles = new Vector3(0, 0, 90);
			fruitTarget.GetComponent<FruitScript>().inHand = true;
			isHumanTarget = true;
		}
    }

    private void StartThrowAnimation()
    {
        gameObject.transform.LookAt(humanTarget.transform);
        gameObject.GetComponent<Animator>().SetTrigger("throw");
    }

    public void Throw()
	{
        gameObject.transform.LookAt(humanTarget.transform);
        fruitTarget.transform.parent = null;
        fruitTarget.GetComponent<Rigidbody>().AddForce((gameObject.transform.forward+0.1f* gameObject.transform.up) * forceValue, ForceMode.Impulse);
        fruitTarget.GetComponent<Rigidbody>().useGravity = true;

        foreach (var col in fruitTarget.GetComponents<BoxCollider>())
        {
            col.enabled = true;
        }

        fruitTarget.GetComponent<FruitScript>()._col.enabled = true;
        fruitTarget.GetComponent<FruitScript>().inHand = false;
        if(fruitTarget.transform.FindChild("glow"))
            fruitTarget.transform.FindChild("glow").gameObject.SetActive(true);
        fruitTarget = null;
        humanTarget = null;
        isHumanTarget = false;
        throwing = false;
    }
}
