/*
 * Exercises the cutscene scene. Cut builds a CutSceneManager for a chosen level: level 0 plays its
 * cutscene and types the story before Skip loads PlayScene, levels 1 to 24 go straight to
 * PlayScene while GameManager and SoundManager survive, and level 25 waits until the main menu is
 * asked for. Further tests drive the first level's cutscene timeline and the intro movie player.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

public class CutSceneTests : GameTest
{
	/// <summary>The cutscene scene's manager with its layer animator, cutscene, story paper and Skip button.</summary>
	static CutSceneManager Cut(int level)
	{
		// Set before the component is added, so the new manager sees the chosen level.
		Constants.selectedLevel = level;
		GameObject go = Obj("CutSceneManager");
		var cut = go.AddComponent<CutSceneManager>();
		cut.CutSceneLayer = Obj("CutSceneLayer", go).AddComponent<Animator>();
		cut.CutScene = new[] { Obj("CutScene1", go, active: false) };
		cut.StoryLinePaper = Obj("StoryLinePaper", go);
		cut.StoryLineTxt = Obj("StoryLine", cut.StoryLinePaper).AddComponent<Text>();
		cut.TheENd = Obj("TheEnd", go, active: false).AddComponent<Text>();
		cut.SkipBtn = Obj("Skip", go).AddComponent<Button>();
		return cut;
	}

	[Fact]
	public void LevelZeroPlaysItsCutsceneTypesTheStoryAndSkipLoadsThePlayScene()
	{
		// Time scale starts at 0 to show that the manager resets it to 1 on its first step.
		Time.timeScale = 0f;
		CutSceneManager cut = Cut(0);
		Host.Step();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(cut.CutScene[0].activeInHierarchy);
		Assert.False(cut.StoryLinePaper.activeInHierarchy);

		string story = Constants.StoryLine[0];
		cut.LoadStoryText();
		Assert.True(cut.StoryLinePaper.activeInHierarchy);
		Assert.Equal("T", cut.StoryLineTxt.text);
		// The first character appears on LoadStoryText and each 0.065 s step adds one more, so 9
		// steps give 10 characters and story.Length - 1 steps give the whole text.
		for (int i = 1; i < 10; i++) Host.Step(0.065f);
		Assert.Equal(story.Substring(0, 10), cut.StoryLineTxt.text);
		for (int i = 10; i < story.Length; i++) Host.Step(0.065f);
		Assert.Equal(story, cut.StoryLineTxt.text);
		Assert.Null(Host.LoadedScene);

		cut.FadeOut();
		Assert.Contains("GamePlay:Stage:0", Log.ToString());
		Assert.True(cut.CutSceneLayer.GetBool("fadeOut"));

		cut.Skip();
		Assert.False(cut.SkipBtn.interactable);
		Assert.Contains(SoundManager.Instance.GetComponent<AudioSource>().played, c => c.name == "BUTTONCLICKSOUND");
		Host.Step();
		Assert.Equal("PlayScene", Host.LoadedScene);
		Assert.False(cut);
	}

	[Fact]
	public void OtherLevelsLoadThePlaySceneAndTheKeptManagersSurvive()
	{
		for (int level = 1; level <= 24; level++)
		{
			Host.Reset();
			// The log is cleared each round so that an earlier level's stage line cannot satisfy
			// this round's assertion.
			Log.GetStringBuilder().Clear();
			CutSceneManager cut = Cut(level);
			GameManager game = GameManager.Instance;
			SoundManager sound = SoundManager.Instance;
			cut.FadeOut();
			Host.Step();
			Assert.Equal("PlayScene", Host.LoadedScene);
			Assert.False(cut);
			Assert.True(game && sound);
			// The stage logged is the level divided by 3 in integer division; for example, level 7
			// gives Stage:2. The newline ties the number to the end of its line, and removing \r
			// allows either line ending.
			Assert.Contains("GamePlay:Stage:" + level / 3 + "\n", Log.ToString().Replace("\r", ""));
		}

		Host.Reset();
		CutSceneManager stays = Cut(25);
		Host.Run(1f);
		Assert.Null(Host.LoadedScene);
		stays.LoadMainMenu();
		Host.Step();
		Assert.Equal("MainMenu", Host.LoadedScene);

		Obj("Examples").AddComponent<LoadExamples>().LoadExample("X");
		Host.Step();
		Assert.Equal("X", Host.LoadedScene);
	}

	[Fact]
	public void Level1CutSceneOpensTheDoorsTalksAndSendsTheGirlToSchool()
	{
		Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		Obj("ChatManager").AddComponent<ChatManager>().Dialog = Prefab("prefabs/ChatBubble", Bubble());
		GameObject scene = Obj("Level1CutScene");
		var cut = scene.AddComponent<Level1CutScene>();
		cut.Girl = Walker("Girl", x: 1);
		cut.Mother = Walker("Mother", x: -1);
		cut.Door1 = Obj("Door1", scene);
		cut.Door2 = Obj("Door2", scene);
		cut.SchoolTarget = Obj("SchoolTarget").transform;
		Transform school = Obj("Gate", cut.SchoolTarget.gameObject, x: 40, z: 40).transform;

		scene.SendMessage("getOutSide");
		// Timeline from getOutSide: by 1.1 s both walkers are outside with the girl's agent still
		// off. By 3.7 s the girl walks and the doors stand at 30 to 35 degrees. By 8.4 s the
		// mother walks, the doors are shut and she speaks. The girl answers by 11.4 s, heads for
		// the gate by 14.4 s, and the cutscene object is gone by 17.4 s.
		Host.Run(1.1f);
		Assert.True(cut.Girl.GetComponent<Animator>().GetBool("outside") && cut.Mother.GetComponent<Animator>().GetBool("outside"));
		Assert.False(cut.Girl.GetComponent<NavMeshAgent>().enabled);
		Host.Run(2.6f);
		Assert.True(cut.Girl.GetComponent<NavMeshAgent>().enabled && cut.Girl.GetComponent<AnimalBehaviour>().enabled);
		Assert.False(cut.Mother.GetComponent<NavMeshAgent>().enabled);
		Assert.InRange(cut.Door1.transform.localEulerAngles.y, 30f, 35f);
		Assert.InRange(cut.Door2.transform.localEulerAngles.y, 30f, 35f);

		Host.Run(4.7f);
		Assert.True(cut.Mother.GetComponent<NavMeshAgent>().enabled && cut.Mother.GetComponent<AnimalBehaviour>().enabled);
		Assert.InRange(cut.Door1.transform.localEulerAngles.y, 0f, 1f);
		Assert.InRange(cut.Door2.transform.localEulerAngles.y, 0f, 1f);
		ChatPanel line = GameObject.Find("ChatCanvas(Clone)").GetComponentInChildren<ChatPanel>();
		Assert.Equal(("Best of luck sweet heart !", cut.Mother.transform), (line._text.text, line._object));
		Host.Run(3f);
		line = GameObject.Find("ChatCanvas(Clone)").GetComponentInChildren<ChatPanel>();
		Assert.Equal(("Mom, don’t worry. I can take care of myself now!", cut.Girl.transform), (line._text.text, line._object));

		Host.Run(3f);
		// The girl's destination is the Gate child's position, not SchoolTarget's own.
		Assert.Equal(school.position, cut.Girl.GetComponent<NavMeshAgent>().destination);
		Assert.True(cut);
		Host.Run(3f);
		Assert.False(cut);
	}

	/// <summary>A cutscene walker: its agent and behaviour stay off until the cutscene lets it go.</summary>
	static GameObject Walker(string name, float x)
	{
		GameObject go = Obj(name, x: x);
		go.AddComponent<Animator>();
		go.AddComponent<NavMeshAgent>().enabled = false;
		go.AddComponent<AnimalBehaviour>().enabled = false;
		return go;
	}

	[Fact]
	public void IntroMovieGetsOneMp4EndingShowsTheSplashAndLoadsPlugins()
	{
		foreach (string file in new[] { "intro", "intro.mp4" })
		{
			Host.Reset();
			GameObject go = Obj("IntroMoviePlayer", active: false);
			var intro = go.AddComponent<IntroMoviePlayer>();
			GameObject splash = Obj("Splash", active: false);
			// The private fields are set while the object is inactive, and activating it
			// afterwards plays the movie, so both settings are in place when it starts.
			Set(intro, "movieFileName", file);
			Set(intro, "originalSplash", splash);
			go.SetActive(true);
			// Both names play intro.mp4, so the extension is added only when it is missing.
			Assert.Equal("intro.mp4", Handheld.playedMovie);
			Assert.True(splash.activeInHierarchy);
			Assert.Null(Host.LoadedScene);
			Host.Step();
			Assert.Equal("Plugins", Host.LoadedScene);
		}
	}
}
