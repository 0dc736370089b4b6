/*
 * Checks that MenuItemInteraction routes each word to exactly one handler. It uses the
 * InteractionTest helpers on level index 2 to place doors, items and NPCs and to put the player
 * inside their triggers. The first test walks one scene through every word, and the others check
 * that use reaches three different kinds of use target.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

// MenuItemInteraction.OnButtonPress sends each HUD button's word to its handler.
public class ButtonDispatchTests : InteractionTest
{
	public ButtonDispatchTests() : base(2) { }

	// A door the player's entry leaves shut: a conference door with no fire alarm in the scene.
	OpenBehaviour ShutDoor() => Door("ConferenceDoor");

	GameObject Bubble => GameObject.Find("ChatCanvas(Clone)");

	void Use(GameObject target)
	{
		Enter(target);
		Press("use");
	}

	[Fact]
	public void EachWordReachesItsHandlerAndNoOtherDoes()
	{
		OpenBehaviour door = ShutDoor();
		GameObject bully = Npc("Bully", true, z: 0.8f), book = Item("Book", "PickupItem");
		Level.Play();
		Enter(door.gameObject);
		Enter(book);

		// Words match with case mattering and unknown words are ignored, so neither Open nor jump
		// moves the door within 0.7 seconds.
		Press("Open");
		Press("jump");
		Host.Run(0.7f);
		Assert.False(door.open || Level.PlayerAnimator.GetBool("open"));
		Press("open");
		Assert.True(Level.PlayerAnimator.GetBool("open"));
		// The door itself opens only after a delay, by 0.7 seconds after the press.
		Host.Run(0.7f);
		Assert.True(door.open);

		Press("pickup");
		Assert.True(Level.Interaction.isBussyinPicking);
		Assert.True(Level.PlayerAnimator.GetBool("pick"));
		Press("use"); // no use target: nothing to do

		Press("talk");
		Assert.Equal(TalkingBehaviour.TalkType.Greet, Level.Talking._currenTalkType);
		ChatPanel bubble = Bubble.GetComponentInChildren<ChatPanel>();
		Assert.Same(Level.Player.transform, bubble._object);
		Assert.Contains(Level.Chat.GetComponent<Dialouges>().Game_Dialouges.Greetings, g => g.my_Dialouge == bubble._text.text);
		// The 3.1-second wait separates the greeting from the help talk, whose level 2 line asks
		// for the banana peel.
		Host.Run(3.1f);

		Press("help");
		Assert.Equal(TalkingBehaviour.TalkType.Help, Level.Talking._currenTalkType);
		Assert.Equal("Where is the banana peel?", Bubble.GetComponentInChildren<ChatPanel>()._text.text);

		Press("attack");
		Assert.True(Level.PlayerAnimator.GetBool("punch"));
		// The punch lands on the bully, within reach at z 0.8, by 1.3 seconds.
		Host.Run(1.3f);
		Assert.True(bully.GetComponent<Animator>().GetBool("hit"));
	}

	[Fact]
	public void UseRingsAnElectricBell()
	{
		var bell = Item("ElectricBell", "UseItem").AddComponent<ElectricBell>();
		bell.playerPosition = Obj("BellSpot", x: 4, z: 2).transform;
		bell.npcTarget = Obj("Ground").transform;
		bell.teacherOld = Obj("OldTeacher");
		bell.teacher = Obj("Teacher", active: false);
		bell.teacher.AddComponent<Animator>();
		bell.npcs = bell.npcsOld = new GameObject[0];
		Level.Play();

		// Using the bell poses the player at the bell spot and keeps it busy, and within two
		// seconds the teacher turns angry and the level completes.
		Use(bell.gameObject);

		Assert.Equal(new Vector3(4, 0, 2), Level.Player.transform.position);
		Assert.True(Level.Controller.isBusy);
		Host.Run(2f);
		Assert.True(bell.teacher.GetComponent<Animator>().GetBool("angry"));
		Assert.Contains("GamePlay:LevelComplete:3", Log.ToString());
	}

	[Fact]
	public void UseOnTheCarTriggerPuncturesTheCar()
	{
		// The puncture handler sits on a separate object from the car trigger the player uses.
		var puncture = Obj("PunctureCar").AddComponent<PunctureCar>();
		puncture.playerPosition = Obj("TyreSpot", x: 6, z: 1).transform;
		GameObject car = Item("CarTrigger", "UseItem");
		Level.Play();

		Use(car);

		Assert.True(Level.PlayerAnimator.GetBool("puncture"));
		Assert.Equal(new Vector3(6, 0, 1), Level.Player.transform.position);
		Host.Run(5f);
		Assert.Contains("GamePlay:LevelComplete:3", Log.ToString());
	}

	[Fact]
	public void UseOnALockerPastesTheNote()
	{
		GameObject locker = Item("CrushLocker", "UseItem");
		var open = locker.AddComponent<OpenBehaviour>();
		open.TargetObj = Obj("LockerDoor", locker).transform;
		Obj("PasteNote").AddComponent<PasteNoteInCrushLocker>();
		Level.Play();

		Use(locker);

		Assert.True(open.open);
		Assert.True(Level.PlayerAnimator.GetBool("open"));
		Host.Run(2f);
		Assert.Contains("GamePlay:LevelComplete:3", Log.ToString());
	}
}
