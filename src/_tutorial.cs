using UnityEngine;

/// <summary>
/// The tutorial hints that TutorialManager.ShowOrHide shows or hides.
/// </summary>
public enum _tutorial
{
	Level1,
	Level2,
	Joystick,
	UseButton,
	PickUp,
	Open,
	swipe,
	Talk,
	Throw,
	Run
}
