/*
 * Drives level index 18's vending task. The constructor wires a VendingMachine with its ATM
 * canvas, a use-tagged machine whose VendingMachineBehaviour opens an inactive PassCode panel
 * under the HUD carrying an ATMMachine PIN pad, a ClassOutsideTrigger, and a teacher with a
 * PlayerDetector child, then calls Play. UseTheMachine enters the machine's trigger, presses use,
 * checks that the HUD is hidden while the pad shows, and enters the PIN through
 * CafeteriaTests.EnterPin with a move string. Outcomes are read from the log as level 19 after
 * timed delays.
 */
using UnityEngine;
using Xunit;
using static LevelScene;

/// <summary>Vending machine (level index 18): the hint outside the class, the machine's PIN, the watching teacher.</summary>
public class VendingMachineTests : GameTest
{
	readonly LevelScene level;
	readonly VendingMachine vending;
	readonly GameObject machine, passCode, classOutside, detector;
	readonly ATMMachine pin;
	readonly TeacherBehaviour teacher;

	public VendingMachineTests()
	{
		level = new LevelScene(18);
		GameObject task = level.Task("Get a drink");
		vending = Obj("Vending", task).AddComponent<VendingMachine>();
		vending.ATM_Canvas = Obj("ATMCanvas", task);
		machine = Obj("VendingMachine", task, "UseItem", x: 5);
		machine.AddComponent<BoxCollider>();
		passCode = machine.AddComponent<VendingMachineBehaviour>().PassCodeObj = Obj("PassCode", level.Hud, active: false);
		Obj("Keypad", passCode).AddComponent<CanvasGroup>();
		pin = passCode.AddComponent<ATMMachine>();
		(classOutside = Obj("ClassOutsideTrigger", task, z: 5)).AddComponent<ClassOutsideTrigger>();
		GameObject teacherObj = Obj("Teacher", task, x: -5);
		teacherObj.AddComponent<Animator>();
		teacher = teacherObj.AddComponent<TeacherBehaviour>();
		(detector = teacher.PlayerDetector = Obj("PlayerDetector", teacherObj)).AddComponent<TeacherPlayerDetector>();
		level.Play();
	}

	/// <summary>
	/// Sends the trigger message the engine would send for the player's collider.
	/// </summary>
	void PlayerEnters(GameObject trigger) => trigger.SendMessage("OnTriggerEnter", level.Player.GetComponent<Collider>());

	void UseTheMachine(string moves)
	{
		level.Player.SendMessage("OnTriggerEnter", machine.GetComponent<Collider>());
		level.Menu.OnButtonPress("use");
		Assert.True(passCode.activeInHierarchy);
		Assert.Equal(0f, level.Hud.GetComponent<CanvasGroup>().alpha);
		Assert.False(level.Hud.GetComponent<CanvasGroup>().interactable);
		CafeteriaTests.EnterPin(level, moves, pin.Number1, pin.Number2, pin.Number3, pin.Number4);
	}

	[Fact]
	public void LeavingTheClassHintsOnceAndTheTeacherWhoSeesThePlayerFailsTheTask()
	{
		PlayerEnters(classOutside);
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
		Assert.Equal("Go to Vending Machine and fullfill your hunger", CafeteriaTests.Dialog(level));
		// The hint awards 5 XP only the first time; entering again leaves the total at 5.
		PlayerEnters(classOutside);
		Assert.Equal(5, UserPrefs.CurrentXpPoints);

		Assert.False(detector.activeInHierarchy);
		// The detector starts inactive, and EnablePlayerDetector must switch it on before it can
		// see the player.
		teacher.EnablePlayerDetector();
		PlayerEnters(detector);
		Assert.Equal("Where are you going?", Object.FindObjectOfType<ChatPanel>()._text.text);
		Assert.True(teacher.look);
		Assert.Equal(level.Player.transform, teacher.target);
		// The failure is logged between 1.9 and 2.1 seconds after the teacher speaks.
		Host.Run(1.9f);
		Assert.DoesNotContain("GamePlay:LevelFailed", Log.ToString());
		Host.Run(0.2f);
		Assert.Contains("GamePlay:LevelFailed:19", Log.ToString());
	}

	[Fact]
	public void EveryPressRightOpensTheMachineAndCompletesTheTask()
	{
		// As the test name describes, an R in each of the four rounds is a right press, which
		// opens the machine.
		UseTheMachine("RRRR");
		Assert.False(vending.ATM_Canvas.activeInHierarchy);
		Assert.True(level.PlayerAnimator.GetBool("drink"));
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
		Host.Run(1.9f);
		Assert.DoesNotContain("GamePlay:LevelComplete", Log.ToString());
		Host.Run(0.2f);
		Assert.Contains("GamePlay:LevelComplete:19", Log.ToString());

		// After completion, entering the outside trigger gives no further XP.
		PlayerEnters(classOutside);
		Assert.Equal(5, UserPrefs.CurrentXpPoints);
	}

	[Theory]
	[InlineData("RRRW")]
	[InlineData("RRRS")]
	public void AWrongPressOrASkippedRoundFailsTheTask(string moves)
	{
		UseTheMachine(moves);
		Assert.False(level.PlayerAnimator.GetBool("drink"));
		// The incorrect-password dialog and the failure both appear within 3.2 seconds.
		Host.Run(3.2f);
		Assert.Equal("You have entered an incorrect password", CafeteriaTests.Dialog(level));
		Assert.Contains("GamePlay:LevelFailed:19", Log.ToString());
	}
}
