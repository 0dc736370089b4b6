/*
 * Applies the effects of picking up an item based on which level components exist in the scene,
 * such as passing the document to PricipleOfficeDoc or giving XP and a 60-second timer. Entering
 * the trigger shows PricipleOfficeDoc's welcome dialogue once.
 */
using UnityEngine;

public class PickupTask : MonoBehaviour
{
	bool isItemPicked;
	bool isDialogueShown;

	public void PickedItem()
	{
		if(!isItemPicked)
		{
			isItemPicked=true;
		}

		// These checks are independent, so a scene holding several of these components gets every
		// matching effect.
		if(FindObjectOfType<PricipleOfficeDoc>())
		{
			FindObjectOfType<PricipleOfficeDoc>().GotDocFromPricipleOffice();
		}
		if(FindObjectOfType<LockerRoom>())
		{
			FindObjectOfType<XpSystem>().UpdateXpBar(5);
			SingletonForScripts<ObjectiveManager>.Instance.NextObjective();

			FindObjectOfType<TimmerSystem>().SetTimmer(60f);
		}
		if(FindObjectOfType<isSoapMixed>())
		{
			FindObjectOfType<XpSystem>().UpdateXpBar(5);
			FindObjectOfType<TimmerSystem>().SetTimmer(60f);
		}
	}


	void OnTriggerEnter(Collider obj)
	{
		if(obj.CompareTag("Player") && !isDialogueShown )
		{
			if(FindObjectOfType<PricipleOfficeDoc>())
			{
				isDialogueShown=true;
				FindObjectOfType<PricipleOfficeDoc>().ShowWelcomeDialougue();
			}
		}
	}
}
