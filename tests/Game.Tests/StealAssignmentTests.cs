/*
 * Plays the assignment level. Using the sheet moves the player to (3, 0, 2), starts the pick and
 * shows the dustbin trigger, and the pick animation's event then puts the sheet in the right hand.
 * Using the dustbin places the player at (-3, 0, 5) facing 90. The sheet vanishes between 0.9 and
 * 1.1 s, completing level index 9, which is logged as 10.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

public class StealAssignmentTests : GameTest
{
	[Fact]
	public void TheSheetIsTakenAndBinnedToCompleteTheTask()
	{
		var level = new LevelScene(9);
		GameObject task = level.Task("Steal the assignment");
		var steal = Obj("StealAssignment", task).AddComponent<StealAssignment>();
		steal.assignment = Obj("Assignment", task, "UseItem", x: 3, z: 3);
		steal.assignment.AddComponent<BoxCollider>();
		// The dustbin trigger starts inactive, and the test expects it active only after the sheet
		// is used.
		steal.dustbinTrigger = Obj("DustbinTrigger", task, "UseItem", false, x: -3, z: 6);
		steal.dustbinTrigger.AddComponent<BoxCollider>();
		steal.assignmentPosition = Obj("AssignmentPosition", task, x: 3, z: 2).transform;
		steal.dustbinPosition = Obj("DustbinPosition", task, x: -3, z: 5).transform;
		steal.dustbinPosition.eulerAngles = new Vector3(0, 90, 0);
		level.Play();

		level.Player.SendMessage("OnTriggerEnter", steal.assignment.GetComponent<Collider>());
		level.Menu.OnButtonPress("use");
		Assert.Equal(new Vector3(3, 0, 2), level.Player.transform.position);
		Assert.Same(steal.assignment, level.Interaction.ToPickUp);
		Assert.True(level.PlayerAnimator.GetBool("pick"));
		Assert.True(steal.dustbinTrigger.activeInHierarchy);
		Assert.Equal("Now throw it in the dustbin.", level.Objectives.ObjectiveText.text);
		level.Hand.PickInHand(); // the pick animation's event
		Assert.Same(level.Hand.RightHand, steal.assignment.transform.parent);

		level.Player.SendMessage("OnTriggerEnter", steal.dustbinTrigger.GetComponent<Collider>());
		// Entering the dustbin trigger shows the use button before it is pressed.
		Assert.True(level.Refs.Use.activeInHierarchy);
		level.Menu.OnButtonPress("use");
		Assert.True(level.Controller.isBusy);
		Assert.Equal(new Vector3(-3, 0, 5), level.Player.transform.position);
		Assert.Equal(90f, level.Player.transform.eulerAngles.y, 3);
		Assert.True(level.PlayerAnimator.GetBool("open"));
		Host.Run(0.9f);
		Assert.True(steal.assignment.activeInHierarchy);
		Host.Run(0.2f);
		Assert.False(steal.assignment.activeInHierarchy);
		Assert.Contains("GamePlay:LevelComplete:10", Log.ToString());
	}
}
