/*
 * Tests the hall monitor's patrol and detection and the janitor's block on picking up, in a
 * level-0 scene with one task holding a Hall at z 10 and a DetectionTrigger object. The
 * constructor builds the shared scene, and Monitor() adds a monitor with a two-point normal path
 * and an office path under the hall. Frames steps one frame at a time while a condition holds and
 * stops at 500, so the tests read walking and waiting times as frame counts. Every test feeds the
 * detection trigger the player's CharacterController collider through SendMessage.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelScene;

public class HallMonitorAndJanitorTests : GameTest
{
	readonly LevelScene level;
	readonly GameObject task, hall, detection;
	readonly Collider player;

	public HallMonitorAndJanitorTests()
	{
		level = new LevelScene(0);
		task = level.Task("Ring the bell");
		// Hall sits at local z 10 under a task prefab at the origin, so its children get world
		// positions offset by that: the office Desk at z 4 ends up at (0, 0, 14), the destination
		// asserted later.
		hall = Obj("Hall", task, z: 10);
		detection = Obj("DetectionTrigger", task);
		// The trigger's handlers are only ever reached by sending OnTriggerEnter and OnTriggerExit
		// messages to this object directly.
		detection.AddComponent<BoxCollider>().isTrigger = true;
		detection.AddComponent<DetectionTrigger>();
		player = level.Player.GetComponent<CharacterController>();
	}

	HallMonitorBehaviour Monitor()
	{
		GameObject go = Obj("HallMonitor", hall);
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<Animator>();
		var monitor = go.AddComponent<HallMonitorBehaviour>();
		// The pause at each patrol point, asserted as 49 to 51 stepped frames, follows from this
		// value.
		monitor.WaitForSecond = 1f;
		monitor.PointsArray = Obj("NormalPath", hall).transform;
		Obj("A", monitor.PointsArray.gameObject, x: 4);
		Obj("B", monitor.PointsArray.gameObject, x: -4);
		// ChangePathArray("principle Office") switches PointsArray to this object, whose only
		// point is the Desk at world (0, 0, 14).
		Obj("Desk", Obj("PrincipleOfficepath", hall), z: 4);
		return monitor;
	}

	/// <summary>
	/// Returns how many frames were stepped while still() held; the 500 cap ends a condition that
	/// never changes, and the office test relies on getting exactly 500 to show the monitor stays
	/// put.
	/// </summary>
	static int Frames(System.Func<bool> still)
	{
		int frames = 0;
		for (; still() && frames < 500; frames++) Host.Step();
		return frames;
	}

	/// <summary>
	/// Exact Vector3 equality against the world position of each child of path.
	/// </summary>
	static bool OnPath(NavMeshAgent agent, Transform path) =>
		Enumerable.Range(0, path.childCount).Any(i => path.GetChild(i).position.Equals(agent.destination));

	[Fact]
	public void TheMonitorPatrolsItsPathAndStopsInThePrincipalsOffice()
	{
		HallMonitorBehaviour monitor = Monitor();
		var agent = monitor.GetComponent<NavMeshAgent>();
		var anim = monitor.GetComponent<Animator>();
		Transform normal = monitor.PointsArray;
		// One frame in, the monitor is walking: motion 1, speed 1.8 and a destination on the
		// normal path.
		Host.Step();
		Assert.Equal(1f, anim.GetFloat("motion"));
		Assert.Equal(1.8f, agent.speed);
		Assert.True(OnPath(agent, normal));

		// Walking lasts 80 to 90 frames; then the monitor stands within 1 unit of its destination
		// with speed 0, waits about 50 frames and picks another point of the same path.
		Assert.InRange(Frames(() => anim.GetFloat("motion") == 1f), 80, 90);
		Assert.True(Vector3.Distance(monitor.transform.position, agent.destination) < 1);
		Assert.Equal(0f, agent.speed);
		Assert.InRange(Frames(() => anim.GetFloat("motion") == 0f), 49, 51);
		Assert.True(OnPath(agent, normal));

		// An unrecognised name leaves PointsArray on the normal path, while the office name moves
		// the destination to the Desk.
		monitor.ChangePathArray("principle Office");
		Assert.Equal("PrincipleOfficepath", monitor.PointsArray.name);
		Assert.Equal(new Vector3(0, 0, 14), agent.destination);
		monitor.ChangePathArray("somewhere");
		Assert.Same(normal, monitor.PointsArray);
		monitor.ChangePathArray("principle Office");

		// Entering the room trigger sets hasEnteredPrinicpleOffice, hides the detection trigger
		// and turns the player to yaw 60; after walking to the Desk the monitor never moves again
		// within the 500-frame cap.
		GameObject room = Obj("PrincipleRoomTrigger", task);
		monitor.gameObject.SendMessage("OnTriggerEnter", room.AddComponent<BoxCollider>());
		Assert.True(monitor.hasEnteredPrinicpleOffice);
		Assert.False(detection.activeInHierarchy);
		Assert.Equal(60f, level.Player.transform.localEulerAngles.y, 3);
		Frames(() => anim.GetFloat("motion") == 1f);
		Assert.True(Vector3.Distance(new Vector3(0, 0, 14), monitor.transform.position) < 1);
		Assert.Equal(500, Frames(() => anim.GetFloat("motion") == 0f));
	}

	/// <summary>
	/// A detection stops the monitor and shows the chat bubble anchored to it; leaving after 1.5 s
	/// clears playerDetected and resumes walking without a failure, and a second stay fails only
	/// once it passes 2 s (not at 1.9 s, yes at 2.1 s).
	/// </summary>
	[Fact]
	public void StayingTwoSecondsInTheDetectionTriggerFailsTheTaskAndLeavingDoesNot()
	{
		HallMonitorBehaviour monitor = Monitor();
		level.Play();

		detection.SendMessage("OnTriggerEnter", player);
		Assert.True(monitor.playerDetected);
		Assert.Equal(0f, monitor.GetComponent<NavMeshAgent>().speed);
		ChatPanel bubble = Object.FindObjectOfType<ChatPanel>();
		Assert.Equal("You have to join me", bubble._text.text);
		Assert.Same(monitor.transform, bubble._object);
		Host.Run(1.5f);
		detection.SendMessage("OnTriggerExit", player);
		Assert.False(monitor.playerDetected);
		Assert.Equal(1f, monitor.GetComponent<Animator>().GetFloat("motion"));
		Host.Run(1f);
		Assert.DoesNotContain("LevelFailed", Log.ToString());

		detection.SendMessage("OnTriggerEnter", player);
		Host.Run(1.9f);
		Assert.DoesNotContain("LevelFailed", Log.ToString());
		Host.Run(0.2f);
		Assert.Contains("GamePlay:LevelFailed:1", Log.ToString());
	}

	/// <summary>
	/// While the janitor counts as around, pickup shows the tutorial dialog and starts neither the
	/// pick animation nor the hand's turn; after the player leaves the trigger the same press sets
	/// pick.
	/// </summary>
	[Fact]
	public void TheJanitorNearbyKeepsThePlayerFromPickingUp()
	{
		GameObject sweeper = Obj("Janitor", hall);
		sweeper.AddComponent<NavMeshAgent>();
		sweeper.AddComponent<Animator>();
		sweeper.AddComponent<SweeperBehaviour>();
		GameObject book = Obj("Book", task, "PickupItem", z: 1);
		level.Play();
		// The book is put in the player's trigger before either pickup press.
		level.Player.SendMessage("OnTriggerEnter", book.AddComponent<BoxCollider>());

		detection.SendMessage("OnTriggerEnter", player);
		Assert.True(level.Hand.JanitorisAround);
		level.Menu.OnButtonPress("pickup");
		Assert.True(level.Tutorial.Dialog.activeInHierarchy);
		Assert.Equal("Janitor is There", level.Tutorial.Dialog.GetComponentInChildren<UnityEngine.UI.Text>().text);
		Assert.False(level.PlayerAnimator.GetBool("pick"));
		Assert.False(level.Interaction.isBussyinPicking || level.Hand.lookRotate);

		detection.SendMessage("OnTriggerExit", player);
		Assert.False(level.Hand.JanitorisAround);
		level.Menu.OnButtonPress("pickup");
		Assert.True(level.PlayerAnimator.GetBool("pick"));
	}
}
