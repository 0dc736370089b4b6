/*
 * Wires a ThrowPaperBall to its ball, class-room trigger, throw position, parking trigger and two
 * teacher objects. The hit teacher starts hidden and carries an NPCFollow chaser. PickAndUse plays
 * the level and runs the shared opening. Each test then calls Throw by hand, since it is an
 * animation event. One test reaches the parking in time and completes the level; the other waits
 * until the chaser catches the player and the level fails.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// Level index 3: pick the paper ball, throw it at the teacher, run to the parking.
public class PaperBallTests : GameTest
{
	readonly LevelScene level;
	readonly GameObject ball, classRoom, parking, teacher, teacherOld;
	readonly Transform throwSpot;
	readonly NPCFollow chaser;

	public PaperBallTests()
	{
		level = new LevelScene(3);
		GameObject task = level.Task("Paper ball");
		var thrower = Obj("ThrowPaperBall", task).AddComponent<ThrowPaperBall>();
		ball = thrower.paperBall = Obj("PaperBall", task, "PickupItem", x: 2);
		ball.AddComponent<BoxCollider>();
		ball.AddComponent<Rigidbody>().useGravity = false;
		ball.AddComponent<SphereCollider>().enabled = false;
		classRoom = thrower.classRoomTrigger = Obj("ClassRoomTrigger", task, "UseItem", false, x: 5);
		classRoom.AddComponent<BoxCollider>();
		parking = thrower.parkingTrigger = Obj("ParkingTrigger", task, active: false, z: -20);
		parking.AddComponent<ThrowTrigger>();
		throwSpot = thrower.playerPosition = Obj("ThrowPosition", task, x: 5).transform;
		throwSpot.eulerAngles = new Vector3(0, 90, 0);
		teacherOld = thrower.teacherOld = Obj("Teacher", task, x: 13);
		teacher = thrower.teacher = Obj("TeacherHit", task, active: false, x: 13);
		teacher.AddComponent<NavMeshAgent>();
		teacher.AddComponent<Animator>();
		chaser = teacher.AddComponent<NPCFollow>();
	}

	// Picks the ball (PickInHand is the animation event), walks into the class-room trigger, presses Use.
	void PickAndUse()
	{
		level.Play();
		Enter(ball);
		level.Menu.OnButtonPress("pickup");
		level.Hand.PickInHand();
		// One second passes after the pick event before the class-room trigger is entered.
		Host.Run(1f);
		Enter(classRoom);
		level.Menu.OnButtonPress("use");
	}

	void Enter(GameObject trigger) => level.Player.SendMessage("OnTriggerEnter", trigger.GetComponent<BoxCollider>());

	[Fact]
	public void TheThrownBallHitsTheTeacherAndReachingTheParkingCompletes()
	{
		PickAndUse();
		Assert.True(classRoom.activeInHierarchy);
		Assert.StartsWith("Stand at the given position", level.Objectives.ObjectiveText.text);
		// Pressing Use puts the player exactly on the throw spot and marks them busy until Throw
		// runs.
		Assert.Equal(0f, Vector3.Distance(throwSpot.position, level.Player.transform.position), 3);
		Assert.True(level.Controller.isBusy);
		Assert.True(level.PlayerAnimator.GetBool("throw"));

		level.Hand.Throw();
		Assert.False(level.Controller.isBusy);
		Assert.Null(ball.transform.parent);
		// The ball leaves along the throw spot's facing, +x from yaw 90, at 2.5 units per second.
		Assert.Equal(0f, Vector3.Distance(new Vector3(2.5f, 0, 0), ball.GetComponent<Rigidbody>().velocity), 3);
		Assert.True(parking.activeInHierarchy);
		Assert.StartsWith("Now run to the parking area", level.Objectives.ObjectiveText.text);
		Assert.False(teacherOld.activeInHierarchy);
		Assert.True(teacher.activeInHierarchy);

		Host.Run(0.5f);
		Assert.True(teacher.GetComponent<Animator>().GetBool("hit"));
		// The chaser starts walking between 8.4 and 8.5 s after the throw.
		Host.Run(7.9f);
		Assert.False(chaser.startWalking);
		Host.Run(0.1f);
		Assert.True(chaser.startWalking);

		parking.SendMessage("OnTriggerEnter", level.Player.GetComponent<CharacterController>());
		Assert.False(parking.activeInHierarchy);
		Assert.False(chaser.startWalking);
		Assert.Contains("GamePlay:LevelComplete:4", Log.ToString());
	}

	[Fact]
	public void TheChasingTeacherCatchingThePlayerFails()
	{
		PickAndUse();
		level.Hand.Throw();
		Host.Run(8.5f);
		Assert.DoesNotContain("GamePlay:LevelFailed", Log.ToString());

		// Without reaching the parking, failure is logged between 8.5 and 11.5 s after the throw,
		// and the player's failure flag is set.
		Host.Run(3f);
		Assert.Contains("GamePlay:LevelFailed:4", Log.ToString());
		Assert.True(level.PlayerAnimator.GetBool("failure"));
	}
}
