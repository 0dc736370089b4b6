/*
 * Builds and plays the food level in the constructor, so each test starts with the teacher swap
 * done: TeacherOld hidden, Teacher1 shown and Teacher2 about to walk to the staff room. With the
 * food eaten, the returning teacher's arrival at her snack spot completes the level. With the food
 * left in place, the same arrival fails it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

public class StealFoodTests : GameTest
{
	readonly LevelScene level;
	readonly DisableTeacher swap;
	readonly GameObject food, door, snack;
	readonly NPCFollow teacher;

	public StealFoodTests()
	{
		level = new LevelScene(8);
		GameObject task = level.Task("Steal the teacher's food");
		swap = Obj("Teachers", task).AddComponent<DisableTeacher>();
		swap.TeacherOld = Obj("TeacherOld", task);
		swap.Teacher1 = Obj("Teacher1", task, active: false);
		swap.Teacher2 = Teacher("Teacher2", task, 5).gameObject;
		swap.target = Obj("StaffRoom", task, z: 20);
		snack = Obj("SnackPosition", task, x: 3, z: 4);
		snack.AddComponent<BoxCollider>();
		door = Obj("TeacherEnterTrigger", task, z: 8);
		door.AddComponent<BoxCollider>();
		teacher = Teacher("TeacherBack", task, 10);
		teacher.gameObject.AddComponent<Teacherback>().teacherTarget = snack;
		// The returning teacher starts with its animator and agent off. The test expects the
		// animator back on once it walks.
		teacher.GetComponent<Animator>().enabled = teacher.GetComponent<NavMeshAgent>().enabled = false;
		food = Obj("sodaandchocolate", task, "PickupItem", x: 3, z: 3);
		food.AddComponent<BoxCollider>();
		level.Play();
	}

	/// <summary>
	/// Creates a LevelsNPC-tagged walker at z with an agent, an animator and NPCFollow, and returns
	/// it as the NPCFollow.
	/// </summary>
	static NPCFollow Teacher(string name, GameObject task, float z)
	{
		GameObject t = Obj(name, task, "LevelsNPC", z: z);
		t.AddComponent<NavMeshAgent>();
		t.AddComponent<Animator>();
		return t.AddComponent<NPCFollow>();
	}

	[Fact]
	public void TheFoodIsEatenAndTheReturningTeacherCompletesTheTask()
	{
		Assert.False(swap.TeacherOld.activeInHierarchy);
		Assert.True(swap.Teacher1.activeInHierarchy);
		Assert.False(swap.Teacher2.GetComponent<NPCFollow>().startWalking);
		Host.Run(1.6f);
		Assert.True(swap.Teacher2.GetComponent<NPCFollow>().startWalking);
		Assert.Equal(swap.target.transform.position, swap.Teacher2.GetComponent<NavMeshAgent>().destination);

		level.Player.SendMessage("OnTriggerEnter", food.GetComponent<Collider>());
		level.Menu.OnButtonPress("pickup");
		level.Hand.PickInHand(); // the pick animation's event
		Host.Step();
		// Unity's overloaded == treats a destroyed object as null. Assert.Null compares the plain
		// reference and would not.
		Assert.True(food == null);
		Assert.True(swap.taskdone);
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
		Assert.Equal("Go back to your seat. Hurry up!", level.Objectives.ObjectiveText.text);
		Assert.True(level.PlayerAnimator.GetBool("Drink"));
		AudioSource audio = SoundManager.Instance.GetComponent<AudioSource>();
		Assert.DoesNotContain(audio.played, c => c.name == "PLAYEREATING");
		// The eating sound comes within a second of the pick, not together with it.
		Host.Run(1f);
		Assert.Contains(audio.played, c => c.name == "PLAYEREATING");

		Assert.False(teacher.startWalking);
		// The returning teacher starts walking between about 2.6 and 4.1 s after Play, and leaves
		// z 10 toward the door.
		Host.Run(1.5f);
		Assert.True(teacher.startWalking);
		Assert.True(teacher.GetComponent<Animator>().enabled);
		Assert.True(teacher.transform.position.z < 10f);
		teacher.gameObject.SendMessage("OnTriggerEnter", door.GetComponent<Collider>());
		teacher.gameObject.SendMessage("OnTriggerEnter", snack.GetComponent<Collider>());
		// Reaching the snack spot snaps the teacher onto it and stops its walk.
		Assert.Equal(snack.transform.position, teacher.transform.position);
		Assert.False(teacher.startWalking);
		Assert.Contains("GamePlay:LevelComplete:9", Log.ToString());
		Assert.DoesNotContain("GamePlay:LevelFailed", Log.ToString());
	}

	[Fact]
	public void TheTeacherAtTheDoorFailsTheTaskWhenTheFoodIsLeft()
	{
		// Here the food is never taken, so the teacher's arrival at 3.6 s fails the level instead.
		Host.Run(3.6f);
		teacher.gameObject.SendMessage("OnTriggerEnter", door.GetComponent<Collider>());
		teacher.gameObject.SendMessage("OnTriggerEnter", snack.GetComponent<Collider>());

		Assert.False(teacher.startWalking);
		Assert.StartsWith("You were supposed to complete the task", level.Tutorial.Dialog.GetComponentInChildren<Text>().text);
		Assert.Contains("GamePlay:LevelFailed:9", Log.ToString());
		Assert.DoesNotContain("GamePlay:LevelComplete", Log.ToString());
	}
}
