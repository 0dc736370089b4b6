/*
 * Drives level index 16 through one run: the player sleeps with its collider off and the
 * controller busy for about five seconds, the dozing teacher is swapped for an active, chasing one
 * about fifteen seconds later, and the chase ends with the level failed and the teacher at the
 * player.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

/// <summary>Asleep in class (level index 16): the player wakes, the teacher wakes later and chases.</summary>
public class AsleepInClassTests : GameTest
{
	[Fact]
	public void ThePlayerSleepsFiveSecondsThenTheTeacherChasesAndCatchesIt()
	{
		var level = new LevelScene(16);
		CapsuleCollider body = level.Player.AddComponent<CapsuleCollider>();
		GameObject task = level.Task("Get away");
		GameObject dozing = Obj("TeacherOld", task, z: 10);
		GameObject teacher = Obj("Teacher", task, z: 10, active: false);
		teacher.AddComponent<NavMeshAgent>();
		Animator teacherAnimator = teacher.AddComponent<Animator>();
		var chase = teacher.AddComponent<NPCFollow>();
		var sleeping = Obj("Sleeping", task).AddComponent<SleepingBehavior>();
		sleeping.Teacher = teacher;
		sleeping.TeacherOld = dozing;
		sleeping.player = level.Player;

		Host.Step();
		Assert.False(body.enabled);
		Assert.True(level.PlayerAnimator.GetBool("Sleep"));
		Assert.True(level.Controller.isBusy);
		// The busy flag still holds at 4.9 seconds and is gone by 5.1, which pins the sleep at
		// about five seconds.
		Host.Run(4.9f);
		Assert.True(level.Controller.isBusy);
		Host.Run(0.2f);
		Assert.False(level.Controller.isBusy);

		ETCInput.SetAxis("Vertical", -1f);
		Host.Run(14.8f);
		Assert.True(dozing.activeInHierarchy);
		Assert.False(teacher.activeInHierarchy);
		Host.Run(0.2f);
		ETCInput.SetAxis("Vertical", 0f);
		Assert.False(dozing.activeInHierarchy);
		Assert.True(teacher.activeInHierarchy && chase.startWalking && chase.chasePlayer);
		Assert.Equal(180f, teacher.transform.eulerAngles.y, 1);

		Host.Run(2f);
		Assert.DoesNotContain("GamePlay:LevelFailed", Log.ToString());
		Host.Run(7f);
		// The logged number is the level index plus one (16 gives 17), and the catch comes between
		// 2 and 9 seconds into the chase.
		Assert.Contains("GamePlay:LevelFailed:17", Log.ToString());
		Assert.True(teacherAnimator.GetBool("teaching"));
		Assert.True(level.PlayerAnimator.GetBool("failure"));
		Assert.True(Vector3.Distance(level.Player.transform.position, teacher.transform.position) < 0.1f);
	}
}
