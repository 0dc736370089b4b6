/*
 * Builds the level-11 locker-room scene and plays one scripted run through the note task. Entering
 * the room trigger shows the class bell. Ringing the bell advances the objective and sends the
 * pupils toward the exit. Using the crush locker with the note opens its door and moves on to the
 * next task. Every component is wired in the constructor before level.Play(), and the single test
 * depends on the order trigger, then bell, then locker.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

public class LockerNoteTests : GameTest
{
	readonly LevelScene level;
	readonly GameObject next, room, bell, exit, locker;
	readonly NavMeshAgent pupil;
	readonly Collider player;

	public LockerNoteTests()
	{
		level = new LevelScene(11);
		GameObject task = level.Task("Paste the note");
		next = level.Task("Next");
		player = level.Player.GetComponent<CharacterController>();
		room = Obj("LockerRoomTrigger", task);
		room.AddComponent<LockerRoomTrigger>().ClassBell = bell = Obj("ClassBell", task, x: 20);
		GameObject pupils = Obj("LockerRoomNPCs", task);
		bell.AddComponent<ClassBellBehaviour>().NPC_Parent = pupils;
		GameObject student = Obj("Student", pupils, "NPC", x: 2, z: 2);
		pupil = student.AddComponent<NavMeshAgent>();
		student.AddComponent<Animator>();
		exit = Obj("Exit", task, x: -10, z: -10);
		student.AddComponent<LockerRoomNpcBehaviour>()._DestinationPoint = exit.transform;
		Obj("SeatedStudent", pupils);
		locker = Obj("CrushLocker", task, "UseItem", x: 5);
		locker.AddComponent<BoxCollider>();
		var door = locker.AddComponent<OpenBehaviour>();
		door.TargetObj = Obj("LockerDoor", locker).transform;
		door.target_Rotation = 90;
		Obj("Note", task).AddComponent<PasteNoteInCrushLocker>();
		level.Play();
	}

	string Dialog => level.Tutorial.Dialog.GetComponentInChildren<Text>().text;

	[Fact]
	public void TheBellEmptiesTheRoomAndTheNoteCompletesTheTaskOnce()
	{
		Assert.False(bell.activeInHierarchy);
		// The trigger is entered twice to check that the second entry repeats nothing: the help
		// index is still 1 afterwards.
		room.SendMessage("OnTriggerEnter", player);
		room.SendMessage("OnTriggerEnter", player);
		Assert.True(bell.activeInHierarchy);
		Assert.StartsWith("Use the class bell", level.Objectives.ObjectiveText.text);
		Assert.Equal(1, level.Talking.HelpIndex);
		Assert.StartsWith("This Locker Room seems crowded.", Dialog);
		Host.Step(); // the bell's Start sets 150 s, then the frame's Update counts down
		Assert.Equal("149", level.Timer.TimmerText.text);

		bell.GetComponent<ClassBellBehaviour>().RingClassBell();
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
		Assert.StartsWith("Go to Locker room and paste the note", level.Objectives.ObjectiveText.text);
		Assert.Equal(2, level.Talking.HelpIndex);
		// The pupil's destination is checked as an offset from the exit rather than an exact
		// point: it must lie 5 to 10 units away on both x and z.
		Assert.InRange(pupil.destination.x - exit.transform.position.x, 5f, 10f);
		Assert.InRange(pupil.destination.z - exit.transform.position.z, 5f, 10f);
		Assert.Equal(3f, pupil.speed);

		level.Player.SendMessage("OnTriggerEnter", locker.GetComponent<Collider>());
		level.Menu.OnButtonPress("use");
		Object.FindObjectOfType<PasteNoteInCrushLocker>().PasteNoteinCurshLocker();
		Assert.True(level.PlayerAnimator.GetBool("open"));
		// The door has turned past 30 degrees by 1.9 s. The objective panel is still shown then
		// and is hidden by 2.1 s. After 3 more seconds the next task is active, and no level
		// completion has been logged.
		Host.Run(1.9f);
		Assert.True(locker.GetComponent<OpenBehaviour>().TargetObj.localEulerAngles.y > 30f);
		Assert.True(level.Objectives.Objective.activeInHierarchy);
		Host.Run(0.2f);
		Assert.False(level.Objectives.Objective.activeInHierarchy);
		Host.Run(3f);
		Assert.True(next.activeInHierarchy);
		Assert.DoesNotContain("GamePlay:LevelComplete", Log.ToString());
	}
}
