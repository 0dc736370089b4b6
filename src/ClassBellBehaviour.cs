/*
 * Starts a 150-second timer on Start. Ringing the class bell grants 5 XP, advances the objective,
 * shows the next tutorial line and moves the player's help hint on. It then re-routes every
 * locker-room NPC under NPC_Parent.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class ClassBellBehaviour : MonoBehaviour {

	public bool isClassBellRinged;
	public GameObject NPC_Parent;
	public UnityEngine.NavMeshAgent agent;

	void Start () 
	{
		isClassBellRinged = false;
		FindObjectOfType<TimmerSystem>().SetTimmer(150);
	}
	
	public void RingClassBell()
	{
		SingeltonBase<SoundManager>.Instance.playOtherSound (16);
		isClassBellRinged = true;
		FindObjectOfType<XpSystem>().UpdateXpBar(5);

		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
		SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Excellent! Now go to Locker room and find the right locker",4);
		// LockerRoomTrigger sets this to 1 on entry, and ringing the bell moves it to 2.
		GameObject.FindWithTag("Player").GetComponent<TalkingBehaviour>().HelpIndex = 2;
		Change_NPC_Destination();

	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void Change_NPC_Destination()
	{


		int children = NPC_Parent.transform.childCount;

		// The children are gathered into an array first, and the per-NPC changes are made
		// afterwards.
		GameObject[] child = new GameObject[children];

		for (int i = 0; i < children; ++i)
			child[i] = NPC_Parent.transform.GetChild(i).gameObject;

		foreach(GameObject npc in child)
		{
			if(npc.GetComponent<LockerRoomNpcBehaviour>())
			{
			npc.GetComponent<LockerRoomNpcBehaviour>().PointsArray = null;

			}

			if(npc.GetComponent<UnityEngine.NavMeshAgent>())
			{
				// This replaces the agent's whole walkable-area bit field rather than adding to
				// the old one.
				npc.GetComponent<UnityEngine.NavMeshAgent>().areaMask = 131153;
				// Precondition: every child that has a NavMeshAgent must also have a
				// LockerRoomNpcBehaviour.
				npc.GetComponent<LockerRoomNpcBehaviour>().SetPoints_ForLockerRoomNPCs();
			}
		}

	}
	

}
