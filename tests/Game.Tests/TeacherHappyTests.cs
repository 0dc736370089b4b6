/*
 * Plays level index 7's make-the-teacher-happy task through every stage. The MakeTeacherHappy
 * component gets both teachers, a hand, and four inactive use or pickup triggers, each a tagged
 * box collider that Trigger places along z. Each stage activates the next trigger and sets the
 * objective text. The dance spot appears between 6.6 and 9.6 seconds after Play. Dancing makes the
 * teacher angry for 5 seconds, and using the vending machine reveals the chocolate. Picking the
 * chocolate up reveals the give spot, and giving it parents the chocolate to her hand and logs
 * completion as 8.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

// Level index 7: dance for the teacher, then buy her a chocolate and give it to her.
public class TeacherHappyTests : GameTest
{
	[Fact]
	public void TheChocolateGivenToTheTeacherCompletesTheTask()
	{
		var level = new LevelScene(7);
		GameObject task = level.Task("Make the teacher happy");
		var happy = Obj("MakeTeacherHappy", task).AddComponent<MakeTeacherHappy>();
		GameObject oldTeacher = happy.oldTeacher = Obj("Teacher", task, z: 8);
		GameObject teacher = happy.teacher = Obj("TeacherAtDesk", task, z: 8);
		teacher.AddComponent<Animator>();
		happy.teachersHand = Obj("Hand", teacher, y: 1).transform;
		GameObject dance = happy.dancePosition = Trigger("DancePosition", task, "UseItem", 6);
		GameObject vending = happy.vendingMachineTrigger = Trigger("VendingMachineTrigger", task, "UseItem", -20);
		happy.playerPosition = Obj("VendingSpot", task, z: -21).transform;
		GameObject chocolate = happy.chocolate = Trigger("Chocolate", task, "PickupItem", -22);
		GameObject give = happy.chocolateTrigger = Trigger("ChocolateTrigger", task, "UseItem", 7);
		Animator teacherAnimator = teacher.GetComponent<Animator>();

		level.Play();
		// On Play the standing teacher is hidden and the desk teacher starts in her teaching pose.
		Assert.False(oldTeacher.activeInHierarchy);
		Assert.True(teacherAnimator.GetBool("teaching"));
		Host.Run(6.6f);
		Assert.Equal("Maybe a little dance will make her happy?", level.Tutorial.Dialog.GetComponentInChildren<Text>().text);
		Assert.False(dance.activeInHierarchy);
		Host.Run(3f);
		Assert.True(dance.activeInHierarchy);
		Assert.Equal("Stand in front of her and dance.", level.Objectives.ObjectiveText.text);

		Use(level, dance);
		Assert.Equal(3, level.PlayerAnimator.GetInteger("dance"));
		Assert.True(teacherAnimator.GetBool("angry"));
		Host.Run(5f);
		Assert.Equal(0, level.PlayerAnimator.GetInteger("dance"));
		Assert.StartsWith("Go to canteen", level.Objectives.ObjectiveText.text);
		Assert.True(vending.activeInHierarchy);

		Use(level, vending);
		Host.Run(2f);
		Assert.True(chocolate.activeInHierarchy);
		Assert.Same(chocolate, level.Interaction.ToPickUp);
		Assert.Equal("Pick up the chocolate.", level.Objectives.ObjectiveText.text);

		level.Menu.OnButtonPress("pickup");
		// The test calls PickInHand itself after the pickup press, and the give trigger is
		// expected active only after that call.
		level.Hand.PickInHand();
		Assert.True(give.activeInHierarchy);
		Assert.StartsWith("Now go and give", level.Objectives.ObjectiveText.text);

		Host.Run(1f);
		Use(level, give);
		Assert.Same(happy.teachersHand, chocolate.transform.parent);
		Assert.True(teacherAnimator.GetBool("comeback"));
		Assert.Contains("GamePlay:LevelComplete:8", Log.ToString());
	}

	/// <summary>
	/// Sends the trigger-enter message the engine would send, then presses use; the spot needs the
	/// BoxCollider that Trigger adds.
	/// </summary>
	static void Use(LevelScene level, GameObject spot)
	{
		level.Player.SendMessage("OnTriggerEnter", spot.GetComponent<BoxCollider>());
		level.Menu.OnButtonPress("use");
	}

	static GameObject Trigger(string name, GameObject task, string tag, float z)
	{
		// Trigger objects start inactive, so each stage can be seen switching on the next one.
		GameObject go = Obj(name, task, tag, false, z: z);
		go.AddComponent<BoxCollider>();
		return go;
	}
}
