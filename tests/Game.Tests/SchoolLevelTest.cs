/*
 * Base class for one-task school levels. It creates the task and wraps the player's common moves,
 * so each test reads as a sequence of actions.
 */
using UnityEngine;
using Xunit;

// A one-task level; "use" is a UI click: the engine logs what a handler throws.
public abstract class SchoolLevelTest : InteractionTest
{
	protected SchoolLevelTest(int index) : base(index) => Level.Task("Task");
	protected void Use(GameObject g) { Enter(g); Level.Menu.gameObject.SendMessage("OnButtonPress", "use"); }
	protected void Pick(GameObject g) { Enter(g); Press("pickup"); Level.Hand.PickInHand(); }
	/// <summary>
	/// Sends a trigger callback to g itself rather than to the player.
	/// </summary>
	protected void Touch(GameObject g, string m = "OnTriggerEnter") => g.SendMessage(m, Level.Player.GetComponent<Collider>());
	protected int Help => Level.Talking.HelpIndex;
	protected static bool On(GameObject g) => g.activeInHierarchy;
	protected string Timer => Level.Timer.TimmerText.text;
	protected static int Xp => UserPrefs.CurrentXpPoints;
	protected static string Said => GameObject.Find("ChatCanvas(Clone)").GetComponentInChildren<ChatPanel>()._text.text;
	protected bool Done => Log.ToString().Contains("LevelComplete");
	/// <summary>
	/// Asserts that completion arrives within 0.1 s either side of t.
	/// </summary>
	protected void CompletesAfter(float t) { Host.Run(t - 0.1f); Assert.False(Done); Host.Run(0.2f); Assert.True(Done); }
}
