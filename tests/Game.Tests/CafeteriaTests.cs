/*
 * Drives the cafeteria level through its task chain. The constructor builds a bully NPC, an ATM
 * whose use opens a HUD pass-code panel with four number buttons, a chips pickup, and a friend
 * whose hand-over point starts disabled, then starts play. Helpers fake trigger entries and menu
 * presses, and EnterPin answers each keypad round by reading the tutorial dialog. The tests cover
 * the full run, the ATM working before the bully is beaten, a wrong press failing after the
 * incorrect-password dialog, and the keypad failing the level even without the CafeteriaLevel
 * component. Analytics events carry 18, one above the level index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

/// <summary>Cafeteria (level index 17): beat the bully, draw money at the ATM, buy chips, hand them over.</summary>
public class CafeteriaTests : GameTest
{
	readonly LevelScene level;
	readonly CafeteriaLevel cafeteria;
	readonly GameObject atm, passCode, chips, handOver, friendsChips;
	readonly ATMBehaviour pin;

	public CafeteriaTests()
	{
		level = new LevelScene(17);
		GameObject task = level.Task("Buy chips for your friend");
		cafeteria = Obj("CafeteriaLevel", task).AddComponent<CafeteriaLevel>();
		cafeteria.ATMCanvas = Obj("ATMCanvas", task);
		GameObject bully = Obj("Bully", task, "NPC", z: 0.8f);
		bully.AddComponent<SphereCollider>();
		bully.AddComponent<NavMeshAgent>();
		bully.AddComponent<Animator>();
		bully.AddComponent<AnimalBehaviour>().isBully = true;
		atm = Obj("ATM", task, "UseItem", x: 5);
		atm.AddComponent<BoxCollider>();
		// The pass-code panel sits under the HUD and starts inactive. DrawMoney asserts that using
		// the ATM activates it and fades the HUD to alpha 0.
		passCode = atm.AddComponent<ATMMachineBehaviour>().PassCodeObj = Obj("PassCode", level.Hud, active: false);
		Obj("Keypad", passCode).AddComponent<CanvasGroup>();
		pin = passCode.AddComponent<ATMBehaviour>();
		chips = Obj("Chips", task, "PickupItem", x: -5);
		chips.AddComponent<BoxCollider>();
		GameObject friend = Obj("Friend", task, z: -5);
		friendsChips = Obj("FriendsChips", friend);
		handOver = Obj("HandOverChips", friend, "UseItem");
		// The hand-over collider and its glow child start off. Picking the chips after money is
		// drawn turns both on, and picking without money leaves them off.
		handOver.AddComponent<SphereCollider>().enabled = false;
		Obj("glow", handOver, active: false);
		handOver.AddComponent<HandOverChips>().FriendsChips = friendsChips;
		level.Play();
	}

	/// <summary>
	/// Reads the Text on the tutorial dialog's first child. EnterPin and every hint assertion
	/// depend on that child holding the dialog text.
	/// </summary>
	internal static string Dialog(LevelScene level) => level.Tutorial.Dialog.transform.GetChild(0).GetComponent<Text>().text;

	/// <summary>From the use on: each round presses the shown number's 2nd digit (R), another (W) or nothing (S).</summary>
	internal static void EnterPin(LevelScene level, string moves, params Action[] buttons)
	{
		// Waits 6.6 s before the first round and 5 s after each move, so each round's dialog is
		// read only after the previous press has been handled.
		Host.Run(6.6f);
		foreach (char move in moves)
		{
			// The dialog's second character is looked up in "1578" to get a button index. For
			// example, '7' gives 2, so R presses buttons[2] and W presses buttons[3]; '8' gives 3,
			// so W wraps round to buttons[0]. A character not in the string gives -1, and R then
			// indexes the array out of range.
			int shown = "1578".IndexOf(Dialog(level)[1]);
			if (move != 'S') buttons[move == 'R' ? shown : (shown + 1) % 4]();
			Host.Run(5f);
		}
		Host.Run(1f);
	}

	void Enter(GameObject target) => level.Player.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());

	void BeatTheBully()
	{
		level.Menu.OnButtonPress("attack");
		Host.Run(3.3f);
	}

	void DrawMoney(string moves)
	{
		Enter(atm);
		level.Menu.OnButtonPress("use");
		Assert.True(passCode.activeInHierarchy);
		Assert.Equal(0f, level.Hud.GetComponent<CanvasGroup>().alpha);
		EnterPin(level, moves, pin.Number1, pin.Number2, pin.Number3, pin.Number4);
	}

	/// <summary>Pickup on the chips; the pick animation's event puts them in the hand.</summary>
	void PickChips(string hint)
	{
		Enter(chips);
		level.Menu.OnButtonPress("pickup");
		Assert.Equal(hint, Dialog(level));
		level.Hand.PickInHand();
	}

	[Fact]
	public void TheRightPinDrawsMoneyForChipsThatTheFriendGetsOnce()
	{
		BeatTheBully();
		Assert.True(cafeteria.isBullyBeaten);
		Assert.Equal("Now Go to ATM to draw some money", Dialog(level));
		Assert.Equal(1, level.Talking.HelpIndex);
		Assert.Equal(5, UserPrefs.CurrentXpPoints);

		DrawMoney("RRRR");
		Assert.True(cafeteria.isMoneyDrawnFromATM);
		Assert.Equal(1f, level.Hud.GetComponent<CanvasGroup>().alpha);
		Assert.Equal(2, level.Talking.HelpIndex);
		Assert.Equal("Now go to Caferia and buy some Chips", Dialog(level));
		Assert.Equal(10, UserPrefs.CurrentXpPoints);

		PickChips("Now go to Caferia and buy some Chips");
		Assert.True(handOver.GetComponent<Collider>().enabled);
		Assert.True(handOver.transform.GetChild(0).gameObject.activeInHierarchy);
		Assert.Equal(3, level.Talking.HelpIndex);
		Assert.Equal("Now go to your friend and give her chips", Dialog(level));

		Enter(handOver);
		level.Menu.OnButtonPress("use");
		Assert.True(friendsChips.activeInHierarchy);
		Assert.False(chips.activeInHierarchy);
		Assert.Equal("Thank you so much , you are the best !", UnityEngine.Object.FindObjectOfType<ChatPanel>()._text.text);
		level.Menu.OnButtonPress("use");
		// The level-complete event has not fired 2.9 s after the chat is dismissed, but it has by
		// 7.1 s.
		Host.Run(2.9f);
		Assert.DoesNotContain("GamePlay:LevelComplete", Log.ToString());
		Host.Run(4.2f);
		Assert.Contains("GamePlay:LevelComplete:18", Log.ToString());
		Assert.DoesNotContain("Exception", Log.ToString());
	}

	[Fact]
	public void TheAtmOpensBeforeTheBullyIsBeaten()
	{
		DrawMoney("RRRR");
		Assert.True(cafeteria.isMoneyDrawnFromATM);
		PickChips("Now go to Caferia and buy some Chips");
		Assert.True(handOver.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void AWrongPressFailsTheTaskAfterTheIncorrectPasswordDialog()
	{
		BeatTheBully();
		DrawMoney("RRWR");
		Assert.False(cafeteria.ATMCanvas.activeInHierarchy);
		Host.Run(0.2f);
		Assert.Equal("You have entered an incorrect password", Dialog(level));
		Assert.DoesNotContain("GamePlay:LevelFailed", Log.ToString());
		Host.Run(3f);
		Assert.Contains("GamePlay:LevelFailed:18", Log.ToString());
		PickChips("First Draw some money from ATM");
		Assert.False(level.PlayerAnimator.GetBool("pick"));
		Assert.False(handOver.GetComponent<Collider>().enabled);
		Assert.False(handOver.transform.GetChild(0).gameObject.activeInHierarchy);
	}

	[Fact]
	public void AWrongPinFailsInAVendingSceneWithNoCafeteria()
	{
		// Even with CafeteriaLevel destroyed, a wrong PIN on the open keypad still logs
		// LevelFailed:18 within 3.2 s.
		UnityEngine.Object.Destroy(cafeteria);
		passCode.SetActive(true); // as the vending machine opens it
		EnterPin(level, "RRWR", pin.Number1, pin.Number2, pin.Number3, pin.Number4);
		Host.Run(3.2f);
		Assert.Contains("GamePlay:LevelFailed:18", Log.ToString());
	}
}
