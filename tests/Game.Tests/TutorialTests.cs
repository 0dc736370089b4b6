/*
 * Checks TutorialManager's dialog timing, hint panels and HUD hiding. DialogBox shows its text for
 * the given seconds, so a 5-second dialog is gone between 4.9 and 5.1 seconds. HideHud and ShowHud
 * set the menu bar CanvasGroup's alpha and interactable together. The first-level hints swap from
 * joystick to swipe once the vertical axis moves. The door and classmate hints show at level index
 * 1 but not at index 3, and each hides again once the player leaves its trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
	[Fact]
	public void DialogShowsItsTextForItsTimeAndTheHudHidesThroughTheMenuBar()
	{
		var level = new LevelScene(3);
		TutorialManager tutorial = level.Tutorial;
		// No Play is made here, so one step starts the scene's components before DialogBox is
		// called.
		Host.Step();

		tutorial.DialogBox(true, "Find Crowbar", 5);
		Assert.True(tutorial.Dialog.activeInHierarchy);
		Assert.Equal("Find Crowbar", tutorial.Dialog.GetComponentInChildren<Text>().text);
		Host.Run(4.9f);
		Assert.True(tutorial.Dialog.activeInHierarchy);
		Host.Run(0.2f);
		Assert.False(tutorial.Dialog.activeInHierarchy);

		tutorial.ShowOrHide(_tutorial.Run, true);
		Assert.True(tutorial.Run.activeInHierarchy);

		CanvasGroup menuBar = level.Hud.GetComponent<CanvasGroup>();
		tutorial.HideHud();
		Assert.Equal(0f, menuBar.alpha);
		Assert.False(menuBar.interactable);
		tutorial.ShowHud();
		Assert.Equal(1f, menuBar.alpha);
		Assert.True(menuBar.interactable);
	}

	[Fact]
	public void TheFirstLevelShowsTheJoystickHintUntilThePlayerWalks()
	{
		var level = new LevelScene(0).Play();
		TutorialManager tutorial = level.Tutorial;
		Assert.True(tutorial.Level1Tutorial.activeInHierarchy);
		Assert.True(tutorial.Joystick.activeInHierarchy);
		Assert.False(tutorial.Swipe.activeInHierarchy);

		// A vertical axis value of 1 counts as walking, and one step is enough to swap the hints.
		ETCInput.SetAxis("Vertical", 1f);
		Host.Step();
		Assert.False(tutorial.Joystick.activeInHierarchy);
		Assert.True(tutorial.Swipe.activeInHierarchy);
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(3, false)]
	public void TheFirstLevelsHintOpenAtADoorAndTalkAtAClassmate(int levelIndex, bool shown)
	{
		var level = new LevelScene(levelIndex).Play();
		GameObject door = InteractionTest.Door("ClassDoor").gameObject, friend = InteractionTest.Npc("Friend", false);
		// Sends the named trigger message to the player with the other object's collider, as the
		// engine would.
		void Meet(GameObject other, string message) => level.Player.SendMessage(message, other.GetComponent<Collider>());
		Meet(door, "OnTriggerEnter");
		Assert.Equal(shown, level.Tutorial.Open.activeInHierarchy);
		Meet(door, "OnTriggerExit");
		Meet(friend, "OnTriggerEnter");
		Assert.Equal(shown, level.Tutorial.TalkTut.activeInHierarchy);
		Assert.False(level.Tutorial.Open.activeInHierarchy);
		Meet(friend, "OnTriggerExit");
		Assert.False(level.Tutorial.TalkTut.activeInHierarchy);
	}
}
