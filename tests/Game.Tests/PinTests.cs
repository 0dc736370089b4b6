/*
 * Plays the pin level in a scene built by the constructor, which wires a PinTask to its drop spot,
 * the player's seat and a walking teacher. In the passing run the player picks up the pin, drops
 * it at the spot and sits, and the teacher then reaches her seat and reacts to the pin. In the
 * failing run the teacher reaches the door before the player sits. Trigger callbacks are sent with
 * SendMessage, so an entry counts without a physics step.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// Level index 5: put the pin on the teacher's chair and sit down before she walks in.
public class PinTests : GameTest
{
	readonly LevelScene level;
	readonly NPCFollow walker;
	readonly GameObject pin, dropSpot, seat, oldTeacher, teacher, door, teacherSeat;

	public PinTests()
	{
		level = new LevelScene(5);
		GameObject task = level.Task("Pin on the chair");
		var pinTask = Obj("PinTask", task).AddComponent<PinTask>();
		oldTeacher = pinTask.oldTeacher = Obj("Teacher", task, z: 30);
		// One object serves as both sit positions. It and the drop spot start inactive, and the
		// test expects each to appear only after the step before it.
		seat = pinTask.sitPosition = pinTask.playerSitPosition = Obj("SitPosition", task, "UseItem", false, x: -3, z: -5);
		seat.AddComponent<BoxCollider>();
		dropSpot = pinTask.pinDropPosition = Obj("PinDropPosition", task, "dropPlace", false, x: 1, y: 0.5f, z: 5);
		dropSpot.AddComponent<BoxCollider>();
		pin = Obj("Pin", task, "PickupItem", x: 2);
		pin.AddComponent<BoxCollider>();
		pin.AddComponent<DropTask>().DropPosition = dropSpot.transform;
		door = Obj("TeacherEnterTrigger", task, z: 10);
		teacherSeat = Obj("TeacherSitPosition", task, z: 5);
		teacherSeat.transform.eulerAngles = new Vector3(0, 180, 0);
		// The walking teacher starts inactive with its agent off, yet the test expects it walking
		// right after Play. At speed 1 it covers the 25 units from z 30 to its seat at z 5 in
		// about 25 s, inside the roughly 27 s the test runs before that check.
		teacher = pinTask.teacher = Obj("TeacherWalking", task, active: false, z: 30);
		NavMeshAgent agent = teacher.AddComponent<NavMeshAgent>();
		agent.speed = 1f;
		agent.enabled = false;
		teacher.AddComponent<Animator>();
		walker = teacher.AddComponent<NPCFollow>();
		teacher.AddComponent<TeacherController>().teacherTarget = teacherSeat;
		foreach (GameObject trigger in new[] { door, teacherSeat }) trigger.AddComponent<BoxCollider>();
	}

	string Dialog => level.Tutorial.Dialog.GetComponentInChildren<UnityEngine.UI.Text>().text;

	void TeacherEnters(GameObject trigger) => teacher.SendMessage("OnTriggerEnter", trigger.GetComponent<BoxCollider>());

	void Enter(GameObject trigger) => level.Player.SendMessage("OnTriggerEnter", trigger.GetComponent<BoxCollider>());

	[Fact]
	public void SeatedBeforeTheTeacherSitsOnThePinCompletes()
	{
		level.Play();
		Assert.False(oldTeacher.activeInHierarchy);
		Assert.True(walker.startWalking);

		Enter(pin);
		level.Menu.OnButtonPress("pickup");
		level.Hand.PickInHand();
		Assert.True(dropSpot.activeInHierarchy);
		Assert.StartsWith("Now place it", level.Objectives.ObjectiveText.text);
		Host.Run(1f);
		Enter(dropSpot);
		level.Menu.OnButtonPress("pickup");
		level.Hand.PickInHand();
		Assert.True(seat.activeInHierarchy);
		Assert.StartsWith("Now get back to your seat", level.Objectives.ObjectiveText.text);

		Enter(seat);
		level.Menu.OnButtonPress("use");
		Assert.True(level.PlayerAnimator.GetBool("sit"));
		Assert.True(level.Controller.isBusy);
		Assert.Equal(0f, Vector3.Distance(seat.transform.position, level.Player.transform.position), 3);

		// Runs until Time.fixedTime reaches 17 s, however much time has already passed. The
		// hurry-up dialog is expected between 17 and 17.1 s.
		Host.Run(17f - Time.fixedTime);
		Assert.False(level.Tutorial.Dialog.activeInHierarchy);
		Host.Run(0.1f);
		Assert.StartsWith("Hurry Up!", Dialog);

		Host.Run(3f);
		TeacherEnters(door);
		Assert.True(walker.startWalking);
		Host.Run(7f);
		Assert.Equal(0f, Vector3.Distance(teacherSeat.transform.position, teacher.transform.position), 3);
		TeacherEnters(teacherSeat);
		Assert.True(teacher.GetComponent<Animator>().GetBool("sit"));
		Assert.True(teacher.GetComponent<Animator>().GetBool("pinreaction"));
		// The logged number is the level index plus one: index 5 gives 6.
		Assert.Contains("GamePlay:LevelComplete:6", Log.ToString());
	}

	[Fact]
	public void TheTeacherAtTheDoorBeforeThePlayerSitsFails()
	{
		level.Play();
		Host.Run(13.6f);
		TeacherEnters(door);

		Assert.False(walker.startWalking);
		Assert.StartsWith("You were supposed to complete the task", Dialog);
		Assert.Contains("GamePlay:LevelFailed:6", Log.ToString());
	}
}
