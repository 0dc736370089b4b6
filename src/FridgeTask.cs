using UnityEngine;

public class FridgeTask : MonoBehaviour {

	//	Open and Close Animation Task for Fridge
	//	Meat collider activate while fridge open

	public Collider MeatColliderActive;
	public bool isOPen;

	/// <summary>
	/// Each call toggles the state. The meat collider is enabled 1 second after opening and
	/// disabled at once on closing.
	/// </summary>
	public void Open()
	{
		isOPen = !isOPen;

		if (isOPen) {
			// Closing within 1 second does not cancel this Invoke, so the collider can end up
			// enabled while the door is closed.
			Invoke ("Active", 1f);
		} else {
			MeatColliderActive.enabled = false;
		}
	}

	void Active()
	{
		MeatColliderActive.enabled = true;
	}

}
