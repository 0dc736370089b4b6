/*
 * Builds the bell task by hand and checks two bell components. When used, ElectricBell places the
 * player, sends the pupils walking to the school ground, rings after about half a second and ends
 * the level once the teacher turns angry. BellTask sends an existing hall monitor onto the office
 * path, awards XP and starts a timer, and in both tests a second use adds nothing.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

/// <summary>Ring the school bell (level index 0): ElectricBell, and the BellTask variant with a hall monitor.</summary>
public class SchoolBellTests : GameTest
{
	readonly LevelScene level;
	readonly GameObject task;

	public SchoolBellTests()
	{
		level = new LevelScene(0);
		task = level.Task("Ring the school bell");
	}

	/// <summary>
	/// Makes a UseItem-tagged bell at x 3 with a box collider, so that Use can pass that collider
	/// to the player's trigger handler.
	/// </summary>
	GameObject Bell(string name)
	{
		GameObject bell = Obj(name, task, "UseItem", x: 3);
		bell.AddComponent<BoxCollider>();
		return bell;
	}

	void Use(GameObject target)
	{
		level.Player.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
		level.Menu.OnButtonPress("use");
	}

	/// <summary>
	/// The null-conditional yields false when the SoundManager has no AudioSource, which is the
	/// case the sound-off settings test expects.
	/// </summary>
	static bool Played(string clip) => SoundManager.Instance.GetComponent<AudioSource>()?.played.Exists(c => c.name == clip) == true;

	static GameObject Walker(string name, GameObject parent, bool active)
	{
		GameObject npc = Obj(name, parent, active: active, z: 2);
		npc.AddComponent<NavMeshAgent>();
		npc.AddComponent<Animator>();
		return npc;
	}

	[Fact]
	public void RingingTheElectricBellSendsThePupilsOutAndCompletesTheTask()
	{
		var bell = Bell("ElectricBell").AddComponent<ElectricBell>();
		bell.playerPosition = Obj("PlayerPosition", task, x: 3, z: -1).transform;
		bell.playerPosition.eulerAngles = new Vector3(0, 90, 0);
		bell.npcTarget = Obj("SchoolGround", task, z: 30).transform;
		bell.teacherOld = Obj("TeacherOld", task);
		bell.teacher = Walker("Teacher", task, false);
		bell.npcsOld = new[] { Obj("Seated1", task), Obj("Seated2", task) };
		bell.npcs = new[] { Walker("Pupil1", task, false), Walker("Pupil2", task, false) };
		foreach (GameObject npc in bell.npcs) npc.AddComponent<NPCFollow>();
		level.Play();
		Assert.True(bell.teacher.activeInHierarchy && !bell.teacherOld.activeInHierarchy);

		Use(bell.gameObject);
		var ik = level.Player.GetComponent<CharacterIK>();
		Assert.Equal(bell.playerPosition.position, level.Player.transform.position);
		Assert.Equal(90f, level.Player.transform.eulerAngles.y, 2);
		Assert.True(level.Controller.isBusy);
		Assert.Same(bell.transform, ik.Hand_Target_R);
		Assert.All(bell.npcs, n => Assert.True(n.activeInHierarchy && n.GetComponent<NPCFollow>().startWalking && n.GetComponent<NavMeshAgent>().destination.Equals(bell.npcTarget.position)));
		Assert.All(bell.npcsOld, n => Assert.False(n.activeInHierarchy));
		Assert.False(level.Refs.Use.activeInHierarchy);

		// The timeline runs as follows. At 0.4 s the hand IK is partway in and nothing has rung.
		// By 0.6 s the bell has rung and the pupils, who started at z 2, are past z 3. By 2.05 s
		// the teacher is angry and faces 180, and the level is done with the player free.
		Host.Run(0.4f);
		Assert.InRange(ik.weight, 0.2f, 0.3f);
		Assert.False(Played("SCHOOLBELL"));
		Host.Run(0.2f);
		Assert.True(Played("SCHOOLBELL"));
		Assert.True(ik.weight > 0.3f);
		Assert.True(bell.npcs[0].transform.position.z > 3f && !bell.teacher.GetComponent<Animator>().GetBool("angry"));

		Host.Run(1.45f);
		Assert.True(bell.teacher.GetComponent<Animator>().GetBool("angry"));
		Assert.Equal(180f, bell.teacher.transform.eulerAngles.y, 2);
		Assert.False(level.Objectives.Objective.activeInHierarchy);
		Assert.Contains("GamePlay:LevelComplete:1", Log.ToString());
		Assert.False(level.Controller.isBusy);
		Assert.False(ik.isActiveIK);
	}

	/// <summary>
	/// Builds an active HallMonitor under HallMonitors, walking a NormalPath with one point at x
	/// -5. Beside it sits a PrincipleOfficepath whose only child, Office, is at (8, 0, 8), which is
	/// where the test expects the monitor to be sent.
	/// </summary>
	GameObject Monitor()
	{
		GameObject monitors = Obj("HallMonitors", task);
		GameObject monitor = Walker("HallMonitor", monitors, true);
		monitor.AddComponent<HallMonitorBehaviour>().PointsArray = Obj("NormalPath", monitors).transform;
		Obj("Point", monitor.GetComponent<HallMonitorBehaviour>().PointsArray.gameObject, x: -5);
		Obj("Office", Obj("PrincipleOfficepath", monitors), x: 8, z: 8);
		return monitor;
	}

	[Fact]
	public void TheBellTaskSendsTheHallMonitorToTheOfficeOnce()
	{
		var bell = Bell("Bell").AddComponent<BellTask>();
		bell.glow = Obj("glow", bell.gameObject);
		HallMonitorBehaviour monitor = Monitor().GetComponent<HallMonitorBehaviour>();
		level.Play();

		Use(bell.gameObject);
		// The second use must add nothing, so XP stays at 5 rather than 10.
		Use(bell.gameObject);

		// Load rereads the saved values, so the XP check covers what was stored.
		UserPrefs.Load();
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
		Assert.False(bell.glow.activeInHierarchy);
		Assert.Equal("PrincipleOfficepath", monitor.PointsArray.name);
		Assert.Equal(new Vector3(8, 0, 8), monitor.GetComponent<NavMeshAgent>().destination);
		Assert.True(level.Timer.TimmerImage.activeInHierarchy && level.Timer.TimmerText.text == "40");
		Host.Run(2.1f);
		Assert.False(bell.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void WithoutAHallMonitorTheBellIsUsedUpForNothing()
	{
		var bell = Bell("Bell").AddComponent<BellTask>();
		level.Play();

		// The monitor is made only after the first use. The second use finds the bell spent, so XP
		// stays 0, the path is unchanged and no timer shows.
		Use(bell.gameObject);
		HallMonitorBehaviour monitor = Monitor().GetComponent<HallMonitorBehaviour>();
		Use(bell.gameObject);

		UserPrefs.Load();
		Assert.Equal(0, UserPrefs.CurrentXpPoints);
		Assert.Equal("NormalPath", monitor.PointsArray.name);
		Assert.False(level.Timer.TimmerImage.activeInHierarchy);
	}
}
