/*
 * Plays the electricity-switch task. Using the switch marks the player busy, disables the switch
 * and the Use button, and sends both teachers to the meeting room door with a new animator
 * controller and their agents and colliders on. The player stays busy for between 2.9 s and 3.1 s,
 * and the next task is active about 3 s later.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

public class ElectricityTests : GameTest
{
	[Fact]
	public void TheSwitchSendsTheTeachersOutAndCompletesTheTask()
	{
		var level = new LevelScene(10);
		GameObject task = level.Task("Switch off the electricity");
		GameObject button = Obj("ElectricSwitch", task, "UseItem", x: 2);
		button.AddComponent<BoxCollider>();
		var meeting = button.AddComponent<MeetingTask>();
		meeting.teacherController = new RuntimeAnimatorController();
		meeting.teachersTarget = Obj("MeetingRoomDoor", task, z: 20).transform;
		meeting.teachers = new[] { Teacher(task, -1), Teacher(task, 1) };
		GameObject next = level.Task("Next");
		level.Play();

		level.Player.SendMessage("OnTriggerEnter", button.GetComponent<Collider>());
		level.Menu.OnButtonPress("use");
		Assert.True(level.Controller.isBusy);
		Assert.False(button.GetComponent<BoxCollider>().enabled);
		Assert.False(level.Refs.Use.activeInHierarchy);
		foreach (GameObject teacher in meeting.teachers)
		{
			Assert.Same(meeting.teacherController, teacher.GetComponent<Animator>().runtimeAnimatorController);
			Assert.True(teacher.GetComponent<NavMeshAgent>().enabled);
			Assert.True(teacher.GetComponent<BoxCollider>().enabled);
			Assert.Equal(meeting.teachersTarget.position, teacher.GetComponent<NavMeshAgent>().destination);
			Assert.True(teacher.GetComponent<NPCFollow>().startWalking);
		}
		Host.Run(2.9f);
		Assert.True(meeting.teachers[0].transform.position.z > 5f);
		Assert.True(level.Controller.isBusy);
		Host.Run(0.2f);
		Assert.False(level.Controller.isBusy);
		Host.Run(3f);
		Assert.True(next.activeInHierarchy);
	}

	static GameObject Teacher(GameObject task, float x)
	{
		// Teachers start with agent and collider off; the assertions show MeetingTask enabling
		// both.
		GameObject t = Obj("Teacher", task, "LevelsNPC", x: x, z: 5);
		t.AddComponent<Animator>();
		t.AddComponent<NavMeshAgent>().enabled = false;
		t.AddComponent<BoxCollider>().enabled = false;
		t.AddComponent<NPCFollow>();
		return t;
	}
}
