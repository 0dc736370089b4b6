// The start: what the engine does when level 1's scene loads, and a player's run through it.
// It builds the scene's objects as the level scene holds them, runs frames, walks the player to
// the school bell, delivers the bell's trigger, presses Use, and prints what the game shows.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Tags the object only when a tag is given, and sets localPosition after SetParent, so x, y
	/// and z are offsets from the parent; for a root object they are its world position.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, string tag = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject { name = name };
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.SetParent(parent.transform);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Starts the object inactive, so its activeInHierarchy stays false until a script calls
	/// SetActive(true) on it; the printed hint and button states read exactly that flag.
	/// </summary>
	static GameObject Hidden(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.SetActive(false);
		return go;
	}

	static void Main()
	{
		Constants.selectedLevel = 0;

		// The HUD, its buttons and managers.
		GameObject hud = Obj("HUD", null, "MenuBar");
		hud.AddComponent<CanvasGroup>();
		// References.Instance finds this component with FindObjectOfType, so scripts reach the
		// player and buttons through it; FadePanel is left null, so References.FadeIn ends at once
		// without fading.
		var refs = hud.AddComponent<References>();
		refs.Use = Hidden("Use", hud);
		refs.Pickup = Hidden("Pickup", hud);
		refs.Talk = Hidden("Talk", hud);
		refs.Help = Hidden("Help", hud);
		refs.Open = Hidden("Open", hud);
		refs.Attack = Hidden("Attack", hud);

		GameObject player = Obj("Player", null, "Player");
		refs.player = player;
		player.AddComponent<CharacterController>();
		player.AddComponent<Animator>();
		player.AddComponent<PlayerController>();
		player.AddComponent<InteractionManager>();
		player.AddComponent<HandPosition>().RightHand = Obj("RightHand", player, null, 0.3f, 1, 0).transform;
		player.AddComponent<TalkingBehaviour>();
		player.AddComponent<CharacterIK>();

		var tutorial = hud.AddComponent<TutorialManager>();
		tutorial.Level1Tutorial = Hidden("Level1", hud);
		tutorial.Level2Tutorial = Hidden("Level2", hud);
		tutorial.Joystick = Hidden("Joystick", hud);
		tutorial.UseButton = Hidden("UseButton", hud);
		tutorial.PickUp = Hidden("PickUp", hud);
		tutorial.Open = Hidden("Open", hud);
		tutorial.Swipe = Hidden("Swipe", hud);
		tutorial.TalkTut = Hidden("Talk", hud);
		tutorial.Throw = Hidden("Throw", hud);
		tutorial.Run = Hidden("Run", hud);
		tutorial.Dialog = Hidden("Dialog", hud);
		Obj("Text", tutorial.Dialog).AddComponent<Text>();

		var objectives = hud.AddComponent<ObjectiveManager>();
		objectives.Objective = Obj("Objective", hud);
		objectives.ObjectiveText = Obj("Text", objectives.Objective).AddComponent<Text>();
		objectives.Up = Obj("Up", hud).AddComponent<ITweenMagic>();
		objectives.down = Obj("Down", hud).AddComponent<ITweenMagic>();

		var timer = hud.AddComponent<TimmerSystem>();
		timer.TimmerImage = Hidden("Timer", hud);
		timer.TimmerText = Obj("Text", timer.TimmerImage).AddComponent<Text>();
		var xp = hud.AddComponent<XpSystem>();
		xp.fillXpBar = Obj("XpFill", hud).AddComponent<Image>();
		var menu = hud.AddComponent<MenuItemInteraction>();
		menu.PianoUi = Hidden("PianoUi", hud);

		GameObject chat = Obj("ChatManager");
		chat.AddComponent<Dialouges>();
		GameObject bubble = Obj("ChatCanvas");
		bubble.AddComponent<RectTransform>();
		bubble.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
		GameObject panel = Obj("Panel", bubble);
		panel.AddComponent<RectTransform>();
		Obj("Tail", Obj("Bubble", panel));
		panel.AddComponent<ChatPanel>()._text = Obj("Text", panel).AddComponent<Text>();
		// Resources.Load returns a registered object before it looks for a file, so each path must
		// match exactly the string a script passes to it, as GameManager's
		// "uGUIMenus/LevelComplete" does below.
		Host.Register("prefabs/ChatBubble", bubble);
		chat.AddComponent<ChatManager>().Dialog = bubble;

		// Camera.main takes the first active object tagged MainCamera with an enabled Camera, so
		// the untagged, disabled Camshow camera below is not returned by it.
		var mainCamera = Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		// With the player at the origin facing +z, SmoothFollow puts the camera at (0, 1.5, -3.7):
		// the heading (0, 0, 1) times LerpDistance 3.7 is subtracted and height 1.5 is added.
		mainCamera.gameObject.AddComponent<SmoothFollow>().target = player.transform;
		var camShow = Obj("Camshow").AddComponent<Camera>();
		camShow.enabled = false;
		var particles = Obj("Particles").AddComponent<PlayerParticleSystem>();
		particles.LevelComplete = Hidden("LevelCompleteEffect", particles.gameObject);

		// Level 1's task: the school bell, its teacher and the pupils who leave when it rings.
		GameObject task = Obj("RingTheBell");
		Obj("CamPosition1", task, null, 0, 3, -6);
		Obj("CamPosition2", task, null, 4, 3, 2);
		Obj("StartPosition", task);
		// The task object sits at the origin, so the bell's trigger is at world (0, 1.2, 6) and
		// its player position below at (0, 0, 5.4).
		GameObject bellObject = Obj("SchoolBell", task, "UseItem", 0, 1.2f, 6);
		var bellCollider = bellObject.AddComponent<BoxCollider>();
		bellCollider.isTrigger = true;
		var bell = bellObject.AddComponent<ElectricBell>();
		bell.playerPosition = Obj("PlayerPosition", task, null, 0, 0, 5.4f).transform;
		bell.npcTarget = Obj("SchoolGround", task, null, 10, 0, 10).transform;
		bell.teacherOld = Obj("TeacherSitting", task);
		bell.teacher = Hidden("Teacher", task);
		bell.teacher.AddComponent<Animator>();
		bell.npcsOld = new[] { Obj("PupilSeated1", task), Obj("PupilSeated2", task) };
		bell.npcs = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			bell.npcs[i] = Hidden("Pupil" + (i + 1), task);
			bell.npcs[i].transform.localPosition = new Vector3(2 + i, 0, 3);
			bell.npcs[i].AddComponent<NavMeshAgent>();
			bell.npcs[i].AddComponent<Animator>();
			bell.npcs[i].AddComponent<NPCFollow>();
		}

		var quest = Obj("QuestSystem").AddComponent<QuestSystem>();
		quest.player = player.transform;
		quest.MainCamera = mainCamera;
		quest.allPrefabs = new[] { task };
		quest.AllLevels = new[] { new QuestSystem.Mission { NumberOfTask = 1, LevelTask = new[] {
			new QuestSystem.Task { TaskPrefab = task, TaskText = "Find and ring the school bell.", CamPosition = new System.Collections.Generic.List<Transform>() } } } };
		GameObject mission = Obj("MissionDiscription");
		Text missionText = Obj("Text", mission).AddComponent<Text>();
		var writer = mission.AddComponent<MissionTypeWriterController>();
		// levelPrintText is a non-public field, so it is set by reflection; if the field is
		// renamed, GetField returns null and the SetValue call throws NullReferenceException.
		typeof(MissionTypeWriterController).GetField("levelPrintText", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(writer, missionText);
		// The mission-text print looks up "MissionDiscription(Clone)", the name Instantiate gives
		// a copy, so it reads the Text of a copy made from this object, not missionText itself.
		Host.Register("prefabs/MissionDiscription", mission);
		quest.MissionDiscription = mission;

		// The prefabs the run loads from Resources.
		Host.Register("Effects/FadeInOut", Obj("FadeInOut"));
		GameObject xpPopup = Obj("XpBar");
		xpPopup.AddComponent<XpBar>().UIText = Obj("Text", xpPopup).AddComponent<Text>();
		Host.Register("Effects/XpBar", xpPopup);
		// GameManager.LevelComplete and LevelFail create a copy of these screens and set
		// Time.timeScale to 0; the tags are what the final FindWithTag check searches for.
		Host.Register("uGUIMenus/LevelComplete", Obj("LevelCompleteScreen", null, "LevelComplete"));
		Host.Register("uGUIMenus/LevelFail", Obj("LevelFailScreen", null, "LevelFail"));

		// The scene loads: the camera preview and the mission text.
		Host.Step();
		Console.WriteLine("Objective: " + objectives.ObjectiveText.text);
		Console.WriteLine("Hints shown: " + Shown(tutorial.Level1Tutorial, tutorial.Joystick));
		Host.Run(2f);
		Console.WriteLine("Mission text: " + GameObject.Find("MissionDiscription(Clone)").GetComponentInChildren<Text>().text);
		Host.Run(5.5f);
		Console.WriteLine("Preview over, main camera on: " + mainCamera.enabled);

		// The player walks to the bell with the joystick.
		ETCInput.SetAxis("Vertical", 1f);
		while (Vector3.Distance(player.transform.position, bell.playerPosition.position) > 0.3f) Host.Step();
		// ETCInput keeps an axis at its last value, so it is set back to 0 to stop the walk, and
		// one more frame runs before the position is printed.
		ETCInput.SetAxis("Vertical", 0f);
		Host.Step();
		Console.WriteLine("Player at the bell: " + player.transform.position + ", hints shown: " + Shown(tutorial.Joystick, tutorial.Swipe));

		// The bell's trigger meets the player, and the player presses Use.
		player.SendMessage("OnTriggerEnter", bellCollider);
		Console.WriteLine("Use button shown: " + refs.Use.activeInHierarchy);
		menu.OnButtonPress("use");
		// The prints sample the scene 1, 2.1 and 6.1 seconds after Use is pressed, as the runs of
		// 1, 1.1 and 4 seconds add up.
		Host.Run(1f);
		Console.WriteLine("Pupils leaving: " + bell.npcs[0].transform.position + ", " + bell.npcs[1].transform.position);
		Host.Run(1.1f);
		Console.WriteLine("Teacher angry: " + bell.teacher.GetComponent<Animator>().GetBool("angry") + "; objective panel shown: " + objectives.Objective.activeInHierarchy);
		Console.WriteLine("Level complete effect: " + particles.LevelComplete.activeInHierarchy);
		Host.Run(4f);
		Console.WriteLine("Pupils at the school ground: " + bell.npcs[0].transform.position + ", " + bell.npcs[1].transform.position);
		Console.WriteLine("Level complete screen: " + (GameObject.FindWithTag("LevelComplete") != null));
		// Load reads the statics back from PlayerPrefs, so the XP line shows what was saved; keys
		// never saved give 0 and 100.
		UserPrefs.Load();
		Console.WriteLine("XP: " + UserPrefs.CurrentXpPoints + "/" + UserPrefs.MaxXpPoints);
		Console.WriteLine("Saved next level: " + PlayerPrefs.GetInt("UnlockedLevel", 0));
	}

	/// <summary>
	/// Lists each hint as its name plus on or off by activeInHierarchy, for example "Level1 off,
	/// Joystick on".
	/// </summary>
	static string Shown(params GameObject[] hints) => string.Join(", ", Array.ConvertAll(hints, h => h.name + (h.activeInHierarchy ? " on" : " off")));
}
