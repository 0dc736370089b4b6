/*
 * Checks the talk and help exchanges with a student, and where chat bubbles and the target marker
 * land on screen. The helpers find the single live bubble by its ChatCanvas(Clone) instance, read
 * the dialogue tables from the chat object, and place a student beside the player with both
 * trigger entries sent, so that Interaction offers the student for talk or help. Timings are
 * stepped with Host.Run: a greeting bubble lasts 3 seconds before the student's reply replaces it,
 * and the reply lasts about 5 seconds while the student stays busy. The last two tests project
 * world points onto an 800 by 600 overlay canvas.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

/// <summary>Talk and help with a student, the speech bubbles, the overlay target marker.</summary>
public class TalkTests : GameTest
{
	/// <summary>
	/// Returns null once no bubble clone exists, which is how the tests detect that a bubble was
	/// removed.
	/// </summary>
	static ChatPanel Bubble() => GameObject.Find("ChatCanvas(Clone)")?.GetComponentInChildren<ChatPanel>();
	static Dialouges.Data Lines(LevelScene level) => level.Chat.GetComponent<Dialouges>().Game_Dialouges;
	/// <summary>
	/// Bubble positions follow world objects through floating-point arithmetic, so they are
	/// compared with a small tolerance.
	/// </summary>
	static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.001f;

	/// <summary>A student standing beside the player; the engine reports each to the other's trigger.</summary>
	static AnimalBehaviour StudentBeside(LevelScene level)
	{
		AnimalBehaviour student = StudentTests.Npc<AnimalBehaviour>("Student", 1, 0, false, new Vector3(1, 0, 0));
		// One step lets the new student's components start before the trigger messages arrive.
		Host.Step();
		level.Player.SendMessage("OnTriggerEnter", student.GetComponent<Collider>());
		student.gameObject.SendMessage("OnTriggerEnter", level.Player.GetComponent<Collider>());
		return student;
	}

	[Fact]
	public void TalkGreetsAndTheStudentAnswersTheGreeting()
	{
		var level = new LevelScene(0).Play();
		AnimalBehaviour student = StudentBeside(level);
		Assert.Same(student.gameObject, level.Interaction.ToTalk);

		level.Menu.OnButtonPress("talk");
		Host.Step();
		ChatPanel greeting = Bubble();
		// The greeting's index in the table selects the matching positive reply, so it is kept for
		// the reply check.
		int i = Lines(level).Greetings.FindIndex(d => d.my_Dialouge == greeting._text.text);
		Assert.True(i >= 0);
		Assert.True(Near(level.Player.transform.position + new Vector3(0, 2, 0), greeting.transform.parent.position));
		// The graphic two children down from the bubble is mirrored on x for the player's
		// greeting.
		Assert.Equal(new Vector3(-1, 1, 1), greeting.transform.GetChild(0).GetChild(0).localScale);
		Host.Run(2.9f);
		Assert.Same(greeting, Bubble());

		Host.Run(0.1f);
		ChatPanel reply = Bubble();
		Assert.Same(student.transform, reply._object);
		// The reply may be any negative reply, or only the positive reply at the greeting's index.
		Assert.Contains(reply._text.text, Lines(level).Greet_Negative_Replies.Select(d => d.my_Dialouge).Append(Lines(level).Greet_Positive_Replies[i].my_Dialouge));
		Assert.True(Near(student.transform.position + new Vector3(0, 2, 0), reply.transform.parent.position));
		Assert.Equal(new Vector3(-1, 1, 1), reply.transform.localScale);
		Assert.Equal(0f, student.GetComponent<Animator>().GetFloat("motion"));
		Assert.Equal(0f, student.GetComponent<NavMeshAgent>().speed);
		Assert.Same(level.Player.transform, student.GetComponent<LookBehaviour>().target);
		Assert.True(student.GetComponent<LookBehaviour>().look);

		// isBusy is private, so it is read by reflection; the busy window is expected to end
		// between 4.9 and 5.1 seconds after the reply.
		FieldInfo busy = typeof(AnimalBehaviour).GetField("isBusy", BindingFlags.Instance | BindingFlags.NonPublic);
		Host.Run(4.9f);
		Assert.True((bool)busy.GetValue(student));
		Assert.Same(reply, Bubble());
		Host.Run(0.2f);
		Assert.False((bool)busy.GetValue(student));
		Assert.Null(Bubble());
	}

	[Fact]
	public void HelpAsksTheLevelsQuestionAndTheStudentAnswersOrPointsToTheCourt()
	{
		var level = new LevelScene(7).Play();
		AnimalBehaviour student = StudentBeside(level);
		Assert.Same(student.gameObject, level.Interaction.ToHelp);
		// HelpIndex selects the question. With level 7 and index 2, the bubble shows
		// Help_Questions[7].help_String[2], and the reply is the Help_Replies entry at the same
		// indexes.
		level.Talking.HelpIndex = 2;

		level.Menu.OnButtonPress("help");
		Host.Step();
		Assert.Equal(Lines(level).Help_Questions[7].help_String[2], Bubble()._text.text);
		Host.Run(3f);
		Assert.Same(student.transform, Bubble()._object);
		Assert.Equal(Lines(level).Help_Replies[7].help_String[2], Bubble()._text.text);

		GameObject court = Obj("BasketBallCourt");
		court.AddComponent<PlayerHelpTrigger>();
		// The 5-second wait matches the reply duration seen in the greeting test, before help is
		// asked again.
		Host.Run(5f);
		// While the player stays in the court's trigger, the help answer becomes a fixed court
		// line about 3 seconds after the press.
		court.SendMessage("OnTriggerStay", level.Player.GetComponent<Collider>());
		level.Menu.OnButtonPress("help");
		Host.Run(3.1f);
		Assert.Equal("You are at the basket ball court. what are you looking for?", Bubble()._text.text);
	}

	[Fact]
	public void DownBubblesSitAtAFixedHeightAndOverlayBubblesFollowTheViewport()
	{
		var level = new LevelScene(0).Play();
		GameObject speaker = Obj("Speaker", x: 3, y: 1, z: 4);
		level.Chat.ShowDialog(speaker, "Psst", PositionSet.down, 2);
		Host.Step();
		// A down bubble sits at the speaker's position raised by 0.65 (y 1 becomes 1.65), not the
		// 2-unit rise of talk bubbles.
		Assert.True(Near(new Vector3(3, 1.65f, 4), Bubble().transform.parent.position));
		Assert.Equal(new Vector3(-1, 1, 1), Bubble().transform.GetChild(0).GetChild(0).localScale);
		Host.Run(2f);
		Assert.Null(Bubble());

		// The same prefab on an 800 x 600 overlay canvas, the camera held still looking down +z.
		level.Chat.Dialog.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
		((RectTransform)level.Chat.Dialog.transform).sizeDelta = new Vector2(800, 600);
		// The distance is a fraction of the viewport. With the speaker straight ahead at screen
		// centre, 0.1 of 800 is 80 pixels, so the left bubble lands at x -80.
		level.Chat.Dialog.transform.GetChild(0).GetComponent<ChatPanel>().distance = 0.1f;
		level.MainCamera.GetComponent<SmoothFollow>().enabled = false;
		level.MainCamera.transform.position = Vector3.zero;
		level.MainCamera.transform.rotation = Quaternion.identity;
		speaker.transform.position = new Vector3(0, 0, 10);
		level.Chat.ShowDialog(speaker, "Over here", PositionSet.left, 2);
		Host.Step();
		Vector2 at = Bubble().GetComponent<RectTransform>().anchoredPosition;
		Assert.Equal(-80f, at.x, 3);
		Assert.Equal(0f, at.y, 3);
	}

	[Fact]
	public void TargetMarkerSitsBesideItsObjectAndStaysWhenItLeavesTheCanvas()
	{
		GameObject cam = Obj("Main Camera", null, "MainCamera");
		cam.AddComponent<Camera>();
		GameObject canvas = Obj("Canvas");
		canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(800, 600);
		canvas.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
		GameObject marker = Obj("Marker", canvas);
		RectTransform rect = marker.AddComponent<RectTransform>();
		TargetController target = marker.AddComponent<TargetController>();
		GameObject item = Obj("Item", z: 10);
		target._object = item.transform;
		target.distance = 0.1f;

		// Each side moves the marker from centre by 10% of the matching canvas size: 80 on x and
		// 60 on y.
		foreach (var (set, x, y) in new[] { (PositionSet.left, -80f, 0f), (PositionSet.right, 80f, 0f), (PositionSet.up, 0f, 60f), (PositionSet.down, 0f, -60f) })
		{
			target.current_set = set;
			Host.Step();
			Assert.Equal(x, rect.anchoredPosition.x, 3);
			Assert.Equal(y, rect.anchoredPosition.y, 3);
		}

		// At x 50, z 10 the item leaves the view. The marker keeps the last side's offset, down: y
		// -60, x 0.
		item.transform.position = new Vector3(50, 0, 10);
		Host.Step();
		Assert.Equal(-60f, rect.anchoredPosition.y, 3);
		Assert.Equal(0f, rect.anchoredPosition.x, 3);
	}
}
