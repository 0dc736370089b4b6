/*
 * Tests the level-19 meeting-room task through the SchoolLevelTest helpers. The teachers' group is
 * visible for about six seconds after start. Using the bell sends the hall monitor to the stairs
 * and gives XP. Ten unbroken seconds inside the room remove its glow and collider, and entering
 * the classroom afterwards completes the task. A second test uses the fire alarm instead, which
 * hides the HUD and then the teachers.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// Level index 19.
public class MeetingRoomQuizTests : SchoolLevelTest
{
	readonly GameObject teachers;
	public MeetingRoomQuizTests() : base(19) => teachers = Obj("Teachers");

	[Fact]
	public void TheBellTenSecondsInsideAndTheClassroomCompleteIt()
	{
		GameObject bell = Item("Bell", "UseItem"), hall = Obj("Hall"), monitor = Obj("Monitor", hall), room = Item("Room", null),
			detection = Obj("Detection"), cls = Obj("Class");
		var agent = monitor.AddComponent<NavMeshAgent>();
		monitor.AddComponent<Animator>();
		monitor.AddComponent<HallMonitorBehaviour>();
		Obj("Stairs", Obj("BellRingedPath", hall), x: 9);
		bell.AddComponent<BellBehaviour>();
		detection.AddComponent<DetectionTrigger>();
		var meeting = room.AddComponent<MeetingRoomTrigger>();
		meeting.Teachers_Parent = teachers;
		meeting.glow = Obj("Glow");
		cls.AddComponent<ClassRoomEnter>();
		Host.Run(5.9f);
		Assert.True(On(teachers));
		Host.Run(0.6f);
		Assert.False(On(teachers));

		// Touching the classroom before the bell adds no XP: the only reward by the next check is
		// the 5 from the bell.
		Touch(cls);
		Use(bell);
		Press("use");
		Assert.Equal(5, Xp);
		Assert.True(On(meeting.glow) && !On(detection));
		Assert.True(agent.destination.x == 9 && agent.speed == 3);
		Assert.Equal(1, Help);

		Touch(room);
		Host.Run(3.5f);
		Assert.Equal("3", Timer);
		// Leaving and re-entering the room restarts the ten-second count. The glow is still on 9.9
		// s after re-entry and gone by 10.1 s, even though 3.5 s had already passed on the first
		// visit.
		Touch(room, "OnTriggerExit");
		Touch(room);
		Host.Run(9.9f);
		Assert.True(On(meeting.glow));
		Host.Run(0.2f);
		Assert.False(On(meeting.glow) || room.GetComponent<Collider>().enabled);
		Assert.Equal(2, Help);
		Assert.StartsWith("Go to classroom No.2", DialogText);
		Touch(cls);
		Assert.Equal(10, Xp);
		CompletesAfter(2);
	}

	[Fact]
	public void TheFireAlarmMovesTheTeachersOut()
	{
		GameObject alarm = Item("Alarm", "UseItem");
		alarm.AddComponent<FireAlarmAction>().Teachers_parent = teachers;
		Level.Play();
		Use(alarm);
		Assert.True(Xp == 5 && Level.Hud.GetComponent<CanvasGroup>().alpha == 0);
		Assert.Contains(SoundManager.Instance.GetComponent<AudioSource>().played, c => c.name == "OtherSound16");
		Assert.StartsWith("Excellent ! Teachers have moved out.", DialogText);
		Host.Run(3.9f);
		Assert.True(On(teachers));
		Host.Run(0.2f);
		Assert.False(On(teachers));
		Assert.Equal(1, Help);
	}
}
