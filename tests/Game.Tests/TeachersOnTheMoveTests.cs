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
		Host.Run(4.9f);
		Assert.Equal(new Vector3(0, 0, 10), teacher.transform.position);
		Assert.Equal(0f, Motion(teacher));
		Host.Run(0.2f);
		Assert.Equal(1.9f, Motion(teacher), 3);
		Host.Run(2.6f);
		Assert.True(Vector3.Distance(new Vector3(5, 0, 10), teacher.transform.position) < 0.02f);

		teacher.gameObject.SendMessage("OnTriggerEnter", player);
		Assert.False(teacher.startWalking);
		Assert.Equal("You were supposed to avoid teacher and wait untill teacher goes out.", DialogText);
		Assert.True(Failed);
		Host.Step();
		Assert.Equal(0f, Motion(teacher));
	}

	[Fact]
	public void ATeacherEnteringTheLockerRangeRemovesItBeforeItSendsHer()
	{
		NPCFollow teacher = Teacher();
		GameObject range = LockerRange(teacher);

		range.SendMessage("OnTriggerEnter", player);
		range.SendMessage("OnTriggerEnter", teacher.GetComponent<Collider>());
		Host.Step();
		Assert.True(range == null);
		Host.Run(6f);
		Assert.False(teacher.startWalking);
		Assert.Equal(new Vector3(0, 0, 10), teacher.transform.position);
	}

	[Fact]
	public void TheHitTeacherChasesThePlayerAndCatchingThemFailsTheTask()
	{
		GameObject oldTeacher = Obj("TeacherOld", task);
		NPCFollow teacher = Teacher(active: false);
		var paper = Obj("PaperBall", task).AddComponent<ThrowPaperBall>();
		paper.teacher = teacher.gameObject;
		paper.teacherOld = oldTeacher;
		paper.parkingTrigger = Obj("ParkingTrigger", task, active: false);
		paper.paperBall = Obj("Ball", level.Hand.RightHand.gameObject);
		paper.paperBall.AddComponent<Rigidbody>();
		paper.paperBall.AddComponent<SphereCollider>();
		level.Play();

		paper.Throw();
		Host.Run(8.4f);
		Assert.False(teacher.startWalking);
		Host.Run(1f);
		Assert.True(teacher.chasePlayer);
		level.Player.transform.position = new Vector3(3, 0, 0);
		Host.Step();
		Assert.Equal(new Vector3(3, 0, 0), teacher._npcAgent.destination);
		Assert.False(Failed);
		Host.Run(5f);
		AssertCaught(teacher);
	}

	[Fact]
	public void TheSleepingPlayersTeacherCatchesThemAfterTwentySeconds()
	{
		level.Player.AddComponent<CapsuleCollider>();
		var sleeping = Obj("Sleeping", task).AddComponent<SleepingBehavior>();
		NPCFollow teacher = Teacher(active: false);
		sleeping.Teacher = teacher.gameObject;
		sleeping.TeacherOld = Obj("TeacherOld", task);
		sleeping.player = level.Player;

		Host.Run(19.9f);
		Assert.False(teacher.gameObject.activeInHierarchy);
		Host.Run(0.2f);
		Assert.True(teacher.startWalking);
		Host.Run(5.5f);
		AssertCaught(teacher);
	}

	[Fact]
	public void TheCommentTeacherFailsTheTaskOnComingWithinOneAndAHalf()
	{
		NPCFollow teacher = Teacher(active: false);
		var comment = Obj("CommentPlace", task).AddComponent<CommentPlacement>();
		comment.TeacherOld = Obj("TeacherOld", task);
		comment.TeacherNew = teacher.gameObject;
		level.Play();

		comment.gameObject.SendMessage("OnTriggerEnter", player);
		Host.Run(2f + 4.18f);
		Assert.True(teacher.startWalking);
		Assert.False(Failed);
		Host.Run(0.1f);
		AssertCaught(teacher);
		Assert.InRange(teacher.transform.position.z, 1.3f, 1.5f);
	}

	[Fact]
	public void TheLabTeacherArrivingSetsOffTheConfusionAndCompletesTheTask()
	{
		NPCFollow teacher = Teacher(active: false);
		GameObject lab = Obj("LabTrigger", task, "UseItem");
		lab.AddComponent<BoxCollider>();
		lab.AddComponent<LabExperimentTrigger>();
		var swap = Obj("SwapNames", task).AddComponent<SwapNames>();
		swap.Camposition = Obj("LabCamera", task, y: 3);
		swap.FirstJarName = Obj("Jar1", task);
		swap.SecondJarName = Obj("Jar2", task, x: 1, z: 4);
		swap.FirstJarName.AddComponent<Animator>();
		swap.SecondJarName.AddComponent<Animator>();
		swap.Teacher = teacher.gameObject;
		swap.TeacherTarget = Obj("TeacherTarget", task, z: 4);
		level.Play();

		level.Player.SendMessage("OnTriggerEnter", lab.GetComponent<Collider>());
		level.Menu.OnButtonPress("use");
		Assert.True(teacher.startWalking);
		Host.Run(3.1f);
		Assert.False(teacher.startWalking);
		Assert.Null(GameObject.Find("ConfusionBombEffect(Clone)"));
		Host.Run(2f);
		Assert.Equal(new Vector3(1, 0, 4), GameObject.Find("ConfusionBombEffect(Clone)").transform.position);
		Assert.Contains("GamePlay:LevelComplete:1", Log.ToString());
	}

	/// <summary>The seated-teacher task (TeacherController, PinTask) or the snack one (Teacherback, DisableTeacher).</summary>
	NPCFollow Walker(bool back, out GameObject spot, out GameObject door)
	{
		NPCFollow teacher = Teacher();
		spot = Obj(back ? "SnackPosition" : "TeacherSitPosition", task, z: 2);
		spot.transform.eulerAngles = new Vector3(0, 90, 0);
		spot.AddComponent<BoxCollider>();
		door = Obj("TeacherEnterTrigger", task, z: 6);
		door.AddComponent<BoxCollider>();
		if (back)
		{
			var gate = Obj("DisableTeacher", task).AddComponent<DisableTeacher>();
			gate.TeacherOld = Obj("TeacherOld", task);
			gate.Teacher1 = gate.Teacher2 = teacher.gameObject;
			gate.target = spot;
			teacher.gameObject.AddComponent<Teacherback>().teacherTarget = spot;
		}
		else
		{
			var pin = Obj("PinTask", task).AddComponent<PinTask>();
			pin.oldTeacher = Obj("TeacherOld", task);
			pin.teacher = teacher.gameObject;
			pin.sitPosition = Obj("PlayerSeat", task, x: 3);
			pin.playerSitPosition = Obj("PlayerSitPosition", task, "UseItem", x: 3);
			pin.playerSitPosition.AddComponent<BoxCollider>();
			teacher.gameObject.AddComponent<TeacherController>().teacherTarget = spot;
		}
		return teacher;
	}

	[Theory, InlineData(false), InlineData(true)]
	public void TheTeacherReachingHerSpotCompletesTheFinishedTask(bool back)
	{
		NPCFollow teacher = Walker(back, out GameObject spot, out GameObject door);
		Host.Run(back ? 10f : 2f);
		Assert.Equal(6f, teacher.transform.position.z, 1);
		if (back) Object.FindObjectOfType<DisableTeacher>().taskdone = true;
		else
		{
			level.Player.SendMessage("OnTriggerEnter", Object.FindObjectOfType<PinTask>().playerSitPosition.GetComponent<Collider>());
			level.Menu.OnButtonPress("use");
		}

		teacher.gameObject.SendMessage("OnTriggerEnter", door.GetComponent<Collider>());
		Assert.False(Failed);
		Host.Run(1.9f);
		teacher.gameObject.SendMessage("OnTriggerEnter", spot.GetComponent<Collider>());
		Assert.False(teacher.startWalking);
		Assert.Equal(new Vector3(0, 0, 2), teacher.transform.position);
		Assert.Equal(90f, teacher.transform.eulerAngles.y, 3);
		Assert.Contains("GamePlay:LevelComplete:1", Log.ToString());
		if (back) return;
		Assert.True(teacher.GetComponent<Animator>().GetBool("sit"));
		Assert.True(teacher.GetComponent<Animator>().GetBool("pinreaction"));
		Host.Run(2.3f);
		Assert.Contains(SoundManager.Instance.GetComponent<AudioSource>().played, c => c.name == "TEACHERGETTINGHURT");
	}

	[Theory, InlineData(false), InlineData(true)]
	public void TheTeacherAtTheDoorFailsAnUnfinishedTask(bool back)
	{
		NPCFollow teacher = Walker(back, out _, out GameObject door);
		Host.Run(back ? 10f : 2f);

		teacher.gameObject.SendMessage("OnTriggerEnter", door.GetComponent<Collider>());
		Assert.False(teacher.startWalking);
		Assert.Equal("You were supposed to complete the task before the teacher enter the class.", DialogText);
		Assert.True(Failed);
	}

	[Fact]
	public void ThePlayerInTheTeachersRangeFailsOnceSheIsInRange()
	{
		NPCFollow teacher = Teacher();
		teacher.gameObject.AddComponent<PlayerInRange>();
		GameObject corridor = Obj("TeacherRange", task);
		corridor.AddComponent<TeacherInRange>();
		level.Play();

		teacher.gameObject.SendMessage("OnTriggerEnter", player);
		Assert.False(Failed);
		corridor.SendMessage("OnTriggerEnter", teacher.GetComponent<Collider>());
		teacher.gameObject.SendMessage("OnTriggerEnter", player);
		AssertCaught(teacher);
	}

	[Fact]
	public void TheTeachersDetectorAsksWhereThePlayerIsGoingAndFailsTwoSecondsLater()
	{
		GameObject teacher = Obj("Teacher", task, z: 5);
		teacher.AddComponent<Animator>();
		var behaviour = teacher.AddComponent<TeacherBehaviour>();
		behaviour.PlayerDetector = Obj("PlayerDetector", teacher);
		behaviour.PlayerDetector.AddComponent<TeacherPlayerDetector>();
		Obj("VendingMachine", task).AddComponent<VendingMachine>();
		level.Play();
		Assert.False(behaviour.PlayerDetector.activeInHierarchy);

		behaviour.EnablePlayerDetector();
		behaviour.PlayerDetector.SendMessage("OnTriggerEnter", player);
		ChatPanel bubble = Object.FindObjectOfType<ChatPanel>();
		Assert.Equal("Where are you going?", bubble._text.text);
		Assert.Same(teacher.transform, bubble._object);
		Assert.True(behaviour.look);
		Assert.Same(level.Player.transform, behaviour.target);
		Host.Run(1.9f);
		Assert.False(Failed);
		Host.Run(0.2f);
		Assert.True(Failed);
	}
}
