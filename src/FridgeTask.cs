using UnityEngine;

public class FridgeTask : MonoBehaviour {

	//	Open and Close Animation Task for Fridge
	//	Meat collider activate while fridge open

	public Collider MeatColliderActive;
	public bool isOPen;

	/// <summary>
	/// Each call toggles the state. The meat collider is enabled 1 second after opening, if the
	/// door is still open then, and disabled at once on closing.
	/// </summary>
	public void Open()
	{
		isOPen = !isOPen;

		if (isOPen) {
			Invoke ("Active", 1f);
		} else {
			MeatColliderActive.enabled = false;
		}
	}

	void Active()
	{
		MeatColliderActive.enabled = isOPen;
	}

}
