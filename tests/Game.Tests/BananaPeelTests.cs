/*
 * Plays level index 2 through: picking up the peel reveals the throw spot, and using the spot
 * poses the player and, about two seconds later, makes the carried peel the next use target.
 * Throwing then frees the peel and sends the teacher walking toward it. Hand events and trigger
 * contacts are raised directly, through level.Hand and SendMessage, so each step happens in a
 * fixed order. The second test checks that a contact from the wrong teacher, or from one not
 * walking, does nothing.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

/// <summary>Banana peel (level index 2): the peel's pickup, ThrowBananaPeel at the spot, BananaPeel's throw and fall.</summary>
public class BananaPeelTests : GameTest
{
	readonly LevelScene level;
	readonly GameObject peel, spot, teacher;

	public BananaPeelTests()
	{
		level = new LevelScene(2);
		GameObject task = level.Task("Banana peel");
		peel = Obj("BananaPeel", task, "PickupItem", x: 2);
		peel.AddComponent<Rigidbody>().useGravity = false;
		peel.AddComponent<BoxCollider>();
		// The child collider starts disabled, and the throw is expected to enable it along with
		// the peel's own collider.
		Obj("Peel", peel).AddComponent<BoxCollider>().enabled = false;
		spot = Obj("ThrowSpot", task, "UseItem", active: false, x: 5);
		spot.AddComponent<BoxCollider>();
		var thrower = spot.AddComponent<ThrowBananaPeel>();
		thrower.playerPosition = Obj("Stand", spot, z: 1);
		// After the use press, the player is expected at (5, 0, 1) with this yaw of 90.
		thrower.playerPosition.transform.eulerAngles = new Vector3(0, 90, 0);
		thrower.bananaPeel = peel.transform.GetChild(0).gameObject;
		teacher = Obj("Teacher1", task, "LevelsNPC", active: false, x: 15, z: 1);
		teacher.AddComponent<NavMeshAgent>();
		teacher.AddComponent<Animator>();
		teacher.AddComponent<NPCFollow>();
		teacher.AddComponent<BoxCollider>();
		var banana = peel.AddComponent<BananaPeel>();
		banana._bananaPeel = peel;
		banana.playerPosition = spot;
		banana.teacher = teacher;
		banana.teacherTarget = Obj("TeacherTarget", task, x: 5, z: 1).transform;
		level.Play();
	}

	[Fact]
	public void TheTeacherSlipsOnTheThrownPeelAndTheTaskCompletesOnce()
	{
		level.Player.SendMessage("OnTriggerEnter", peel.GetComponent<Collider>());
		level.Menu.OnButtonPress("pickup");
		Assert.True(spot.activeInHierarchy);
		Assert.Equal("Now go and stand at the position.", level.Objectives.ObjectiveText.text);
		level.Hand.PickInHand();
		Host.Run(1.1f);

		level.Player.SendMessage("OnTriggerEnter", spot.GetComponent<Collider>());
		level.Menu.OnButtonPress("use");
		Assert.Equal(new Vector3(5, 0, 1), level.Player.transform.position);
		Assert.Equal(90f, level.Player.transform.eulerAngles.y, 2);
		Assert.True(level.Controller.isBusy);
		Assert.StartsWith("Your teacher will be coming down shortly.", level.Objectives.ObjectiveText.text);
		// The use button is still hidden at 1.9 seconds and is back by 2.1, now with the peel as
		// the use target.
		Host.Run(1.9f);
		Assert.False(level.Refs.Use.activeInHierarchy);
		Host.Run(0.2f);
		Assert.Same(peel, level.Interaction.ToUse);
		Assert.True(level.Refs.Use.activeInHierarchy);

		level.Menu.OnButtonPress("use");
		Assert.True(level.PlayerAnimator.GetBool("throw"));
		level.Hand.Throw();

		Assert.Null(peel.transform.parent);
		// The throw speed is 15 along the player's forward, which the stand turned to yaw 90.
		Assert.Equal(level.Player.transform.forward * 15f, peel.GetComponent<Rigidbody>().velocity);
		Assert.True(peel.GetComponent<Rigidbody>().useGravity && peel.CompareTag("Untagged"));
		Assert.True(peel.GetComponent<BoxCollider>().enabled && peel.transform.GetChild(0).GetComponent<BoxCollider>().enabled);
		Assert.True(teacher.activeInHierarchy && teacher.GetComponent<NPCFollow>().startWalking);
		Assert.Equal(new Vector3(5, 0, 1), teacher.GetComponent<NavMeshAgent>().destination);

		Host.Run(1f);
		Assert.True(teacher.transform.position.x < 15f && peel.transform.position.y == 0f);
		// The same teacher enters twice, and the Single checks below show that the hurt and
		// completion sounds still play once each.
		peel.SendMessage("OnTriggerEnter", teacher.GetComponent<Collider>());
		peel.SendMessage("OnTriggerEnter", teacher.GetComponent<Collider>());
		Assert.True(teacher.GetComponent<Animator>().GetBool("fall") && level.PlayerAnimator.GetBool("laughing"));
		var played = SoundManager.Instance.GetComponent<AudioSource>().played;
		Assert.DoesNotContain(played, c => c.name == "TEACHERGETTINGHURT");
		// The hurt sound is delayed: it is absent right after the fall and present 0.6 seconds
		// later.
		Host.Run(0.6f);
		Assert.Single(played, c => c.name == "TEACHERGETTINGHURT");
		Assert.Single(played, c => c.name == "LEVELCOMPLETIONSOUND");
		Assert.Contains("GamePlay:LevelComplete:3", Log.ToString());
	}

	[Fact]
	public void OnlyTeacher1WalkingFallsOnThePeel()
	{
		// Teacher2 is walking but has the wrong name, while Teacher1 has the right name but was
		// never set walking.
		GameObject other = Obj("Teacher2", null, "LevelsNPC");
		other.AddComponent<BoxCollider>();
		other.AddComponent<NPCFollow>().startWalking = true;
		peel.SendMessage("OnTriggerEnter", teacher.GetComponent<Collider>());
		peel.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());

		Assert.False(teacher.GetComponent<Animator>().GetBool("fall") || level.PlayerAnimator.GetBool("laughing"));
		Assert.DoesNotContain("GamePlay:LevelComplete", Log.ToString());
	}
}
