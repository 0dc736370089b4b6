/*
 * Covers teachers who move and catch the player in level index 0's sneaking task. The constructor
 * builds the level and task and keeps the player's CharacterController as the collider passed in
 * trigger messages. Teacher adds an NPCFollow teacher 10 units ahead. LockerRange adds the locker
 * target at x 5, z 10 and its WithinRange trigger, then calls Play. Failure is read from the log
 * as LevelFailed:1, and AssertCaught groups the checks for a caught player.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

public class TeachersOnTheMoveTests : GameTest
{
	readonly LevelScene level;
	readonly GameObject task;
	readonly Collider player;

	public TeachersOnTheMoveTests()
	{
		level = new LevelScene(0);
		task = level.Task("Sneak past the teacher");
		player = level.Player.GetComponent<CharacterController>();
	}

	/// <summary>A teacher 10 units ahead of the player's start, walking 2 units a second.</summary>
	NPCFollow Teacher(bool active = true)
	{
		GameObject go = Obj("Teacher", task, "LevelsNPC", active, z: 10);
		// At an agent speed of 2, the locker about 5 units away takes roughly 2.5 seconds to
		// reach.
		go.AddComponent<NavMeshAgent>().speed = 2f;
		go.AddComponent<Animator>();
		go.AddComponent<CapsuleCollider>();
		return go.AddComponent<NPCFollow>();
	}

	/// <summary>The locker-room range that sends the teacher to her locker.</summary>
	GameObject LockerRange(NPCFollow teacher)
	{
		var locker = Obj("TeachersLocker", task).AddComponent<TeachersLocker>();
		locker.Teacher = teacher.gameObject;
		locker.target = Obj("Locker", task, x: 5, z: 10);
		GameObject range = Obj("WithinRange", task);
		range.AddComponent<WithinRange>();
		level.Play();
		return range;
	}

	static float Motion(Component c) => c.GetComponent<Animator>().GetFloat("motion");
	bool Failed => Log.ToString().Contains("GamePlay:LevelFailed:1");
	string DialogText => level.Tutorial.Dialog.GetComponentInChildren<UnityEngine.UI.Text>().text;

	void AssertCaught(NPCFollow teacher)
	{
		Assert.True(Failed);
		Assert.False(teacher.startWalking);
		Assert.True(teacher.GetComponent<Animator>().GetBool("teaching"));
		Assert.True(level.PlayerAnimator.GetBool("failure"));
	}

	[Fact]
	public void TheLockerTeacherSetsOutFiveSecondsAfterThePlayerEntersAndFailsTheTaskOnTouchingThem()
	{
		NPCFollow teacher = Teacher();
		teacher.gameObject.AddComponent<TeacherFollowing>();
		GameObject range = LockerRange(teacher);

		range.SendMessage("OnTriggerEnter", player);
		Assert.Equal("Wait untill teacher goes away from locker room.", DialogText);
		// The teacher waits 5 seconds: at 4.9 seconds she is still at z 10 with motion 0, and by
		// 5.1 seconds she moves with motion 1.9.
		Host.Run(4.9f);
		Assert.Equal(new Vector3(0, 0, 10), teacher.transform.position);
		Assert.Equal(0f, Motion(teacher));
		Host.Run(0.2f);
		Assert.Equal(1.9f, Motion(teacher), 3);
		// 2.6 more seconds at speed 2 cover the roughly 5 units to the locker.
		Host.Run(2.6f);
		Assert.True(Vector3.Distance(new Vector3(5, 0, 10), teacher.transform.position) < 0.02f);

		teacher.gameObject.SendMessage("OnTriggerEnter", player);
		Assert.False(teacher.startWalking);
		Assert.Equal("You were supposed to avoid teacher and wait untill teacher goes out.", DialogText);
		Assert.True(Failed);
		// One more step is needed before the animator's motion falls to 0.
		Host.Step();
		Assert.Equal(0f, Motion(teacher));
	}

	[Fact]
	public void ATeacherEnteringTheLockerRangeRemovesItBeforeItSendsHer()
	{
		NPCFollow teacher = Teacher();
		GameObject range = LockerRange(teacher);

		range.SendMessage("OnTriggerEnter", player);
		// The range removes itself when the teacher enters, so she is never sent to the locker.
		// The step lets the destruction take effect, after which Unity's null comparison holds.
		range.SendMessage("OnTriggerEnter", teacher.GetComponent<Collider>());
		Host.Step();
		Assert.True(range == null);
		Host.Run(6f);
		Assert.False(teacher.startWalking);
		Assert.Equal(new Vector3(0, 0, 10), teacher.transform.position);
	}

	[Fact]
	public void ThePlayerInTheTeachersRangeFailsOnceSheIsInRange()
	{
		NPCFollow teacher = Teacher();
		teacher.gameObject.AddComponent<PlayerInRange>();
		GameObject corridor = Obj("TeacherRange", task);
		corridor.AddComponent<TeacherInRange>();
		level.Play();

		// Touching the teacher before she has entered TeacherInRange does not fail the task; the
		// same touch afterwards does.
		teacher.gameObject.SendMessage("OnTriggerEnter", player);
		Assert.False(Failed);
		corridor.SendMessage("OnTriggerEnter", teacher.GetComponent<Collider>());
		teacher.gameObject.SendMessage("OnTriggerEnter", player);
		AssertCaught(teacher);
	}
}
