/*
 * Builds in code the objects a level scene holds and wires them together through public fields.
 * The constructor sets Constants.selectedLevel, creates the HUD, the player and its components,
 * the tutorial, objective, timer, XP and menu objects, the chat manager, the cameras and
 * QuestSystem, and registers each prefab with Host under its path. Task must run after the
 * constructor and before time runs, because each call rewrites the selected level's mission and
 * QuestSystem.allPrefabs. Obj creates, tags, parents and places each object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A play scene as the game's level scene holds it: the player, the HUD and its managers, the
/// cameras, the quest system and the prefabs the run loads. Tasks are added before the first frame.
/// </summary>
public class LevelScene
{
	public GameObject Player, Hud, Tutorials;
	public PlayerController Controller;
	public InteractionManager Interaction;
	public HandPosition Hand;
	public TalkingBehaviour Talking;
	public Animator PlayerAnimator;
	public References Refs;
	public TutorialManager Tutorial;
	public ObjectiveManager Objectives;
	public TimmerSystem Timer;
	public XpSystem Xp;
	public MenuItemInteraction Menu;
	public ChatManager Chat;
	public QuestSystem Quest;
	public Camera MainCamera, CamShow;
	public PlayerParticleSystem Particles;
	/// <summary>
	/// Tasks added so far; each Task call rebuilds the mission arrays from this whole list.
	/// </summary>
	readonly List<QuestSystem.Task> tasks = new List<QuestSystem.Task>();

	public LevelScene(int level)
	{
		// Set first, since Task later indexes AllLevels with it.
		Constants.selectedLevel = level;
		Hud = Obj("HUD", null, "MenuBar");
		Hud.AddComponent<CanvasGroup>();
		Refs = Hud.AddComponent<References>();
		Refs.Use = Obj("Use", Hud);
		Refs.Pickup = Obj("Pickup", Hud);
		Refs.Talk = Obj("Talk", Hud);
		Refs.Help = Obj("Help", Hud);
		Refs.Open = Obj("Open", Hud);
		Refs.Attack = Obj("Attack", Hud);

		Player = Obj("Player", null, "Player");
		Refs.player = Player;
		Player.AddComponent<CharacterController>();
		PlayerAnimator = Player.AddComponent<Animator>();
		Controller = Player.AddComponent<PlayerController>();
		Interaction = Player.AddComponent<InteractionManager>();
		Hand = Player.AddComponent<HandPosition>();
		Hand.RightHand = Obj("RightHand", Player).transform;
		Hand.Hand = Obj("Hand", Player).transform;
		Talking = Player.AddComponent<TalkingBehaviour>();
		Player.AddComponent<CharacterIK>();

		Tutorials = Obj("Tutorials", Hud);
		Tutorial = Tutorials.AddComponent<TutorialManager>();
		Tutorial.Level1Tutorial = Obj("Level1", Tutorials, active: false);
		Tutorial.Level2Tutorial = Obj("Level2", Tutorials, active: false);
		Tutorial.Joystick = Obj("Joystick", Tutorials, active: false);
		Tutorial.UseButton = Obj("UseButton", Tutorials, active: false);
		Tutorial.PickUp = Obj("PickUp", Tutorials, active: false);
		Tutorial.Open = Obj("Open", Tutorials, active: false);
		Tutorial.Swipe = Obj("Swipe", Tutorials, active: false);
		Tutorial.TalkTut = Obj("Talk", Tutorials, active: false);
		Tutorial.Throw = Obj("Throw", Tutorials, active: false);
		Tutorial.Run = Obj("Run", Tutorials, active: false);
		Tutorial.Dialog = Obj("Dialog", Tutorials, active: false);
		Obj("Text", Tutorial.Dialog).AddComponent<Text>();

		GameObject objective = Obj("Objectives", Hud);
		Objectives = objective.AddComponent<ObjectiveManager>();
		Objectives.Objective = Obj("Objective", objective);
		Objectives.ObjectiveText = Obj("ObjectiveText", Objectives.Objective).AddComponent<Text>();
		Objectives.Up = Obj("Up", objective).AddComponent<ITweenMagic>();
		Objectives.down = Obj("Down", objective).AddComponent<ITweenMagic>();
		Objectives.Up.enabled = Objectives.down.enabled = false;

		Timer = Obj("Timer", Hud).AddComponent<TimmerSystem>();
		Timer.TimmerImage = Obj("TimerImage", Hud, active: false);
		Timer.TimmerText = Obj("TimerText", Timer.TimmerImage).AddComponent<Text>();
		Xp = Obj("Xp", Hud).AddComponent<XpSystem>();
		Xp.fillXpBar = Obj("XpFill", Hud).AddComponent<Image>();
		Menu = Obj("Menu", Hud).AddComponent<MenuItemInteraction>();
		Menu.PianoUi = Obj("PianoUi", Hud, active: false);

		GameObject chat = Obj("ChatManager");
		chat.AddComponent<Dialouges>();
		Chat = chat.AddComponent<ChatManager>();
		Chat.Dialog = Prefab("prefabs/ChatBubble", Bubble());

		MainCamera = Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		MainCamera.gameObject.AddComponent<SmoothFollow>().target = Player.transform;
		CamShow = Obj("Camshow").AddComponent<Camera>();
		CamShow.enabled = false;
		Particles = Obj("Particles").AddComponent<PlayerParticleSystem>();
		Particles.LevelComplete = Obj("LevelCompleteEffect", Particles.gameObject, active: false);

		Quest = Obj("QuestSystem").AddComponent<QuestSystem>();
		Quest.player = Player.transform;
		Quest.MainCamera = MainCamera;
		Quest.allPrefabs = new GameObject[0];
		// One mission per index up to level, each with no tasks, so AllLevels[level] exists; level
		// 7 gives 8 missions.
		Quest.AllLevels = new QuestSystem.Mission[level + 1];
		for (int i = 0; i <= level; i++) Quest.AllLevels[i] = new QuestSystem.Mission { LevelTask = new QuestSystem.Task[0] };
		GameObject mission = Obj("MissionDiscription");
		Text missionText = Obj("Text", mission).AddComponent<Text>();
		var writer = mission.AddComponent<MissionTypeWriterController>();
		// levelPrintText is private, so it is pointed at the Text child by reflection.
		writer.GetType().GetField("levelPrintText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(writer, missionText);
		Quest.MissionDiscription = Prefab("prefabs/MissionDiscription", mission);

		Prefab("Effects/FadeInOut", Obj("FadeInOut"));
		GameObject xpPopup = Obj("XpBar");
		xpPopup.AddComponent<XpBar>().UIText = Obj("Text", xpPopup).AddComponent<Text>();
		Prefab("Effects/XpBar", xpPopup);
		Prefab("uGUIMenus/LevelComplete", Obj("LevelCompleteScreen", null, "LevelComplete"));
		Prefab("uGUIMenus/LevelFail", Obj("LevelFailScreen", null, "LevelFail"));
		Prefab("Effects/Perfect", Obj("Perfect"));
		Prefab("Effects/Fail", Obj("Fail"));
		Prefab("Effects/ConfusionBombEffect", Obj("ConfusionBombEffect"));
	}

	/// <summary>A task of the level: its prefab (with CamPosition1 and StartPosition) and its text.</summary>
	public GameObject Task(string text)
	{
		// Names run Task1, Task2 and so on from the list count; CamPosition1 sits 3 up and 5 back
		// from the prefab.
		GameObject prefab = Obj("Task" + (tasks.Count + 1));
		Obj("CamPosition1", prefab, x: 0, y: 3, z: -5);
		Obj("StartPosition", prefab);
		tasks.Add(new QuestSystem.Task { TaskPrefab = prefab, TaskText = text, CamPosition = new List<Transform>() });
		QuestSystem.Mission mission = Quest.AllLevels[Constants.selectedLevel];
		mission.LevelTask = tasks.ToArray();
		mission.NumberOfTask = tasks.Count;
		// Rebuilt from every task's prefab, in the order the tasks were added.
		Quest.allPrefabs = tasks.ConvertAll(t => t.TaskPrefab).ToArray();
		return prefab;
	}

	/// <summary>Runs the level's start: the camera preview and the typed mission text, then control.</summary>
	public LevelScene Play()
	{
		// A level with no tasks gets one with the text "Task", so the quest always has one to
		// start.
		if (tasks.Count == 0) Task("Task");
		// 6.5 s covers the preview, since LevelFlowTests shows afterPriview is set by then.
		Host.Run(6.5f);
		return this;
	}

	/// <summary>The speech-bubble prefab: a canvas holding the ChatPanel with its text.</summary>
	public static GameObject Bubble()
	{
		GameObject canvas = Obj("ChatCanvas");
		canvas.AddComponent<RectTransform>();
		canvas.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
		GameObject panel = Obj("Panel", canvas);
		panel.AddComponent<RectTransform>();
		ChatPanel chat = panel.AddComponent<ChatPanel>();
		chat.distance = 2f;
		GameObject inner = Obj("Bubble", panel);
		Obj("Tail", inner);
		chat._text = Obj("Text", panel).AddComponent<Text>();
		return canvas;
	}

	public static GameObject Prefab(string path, GameObject go)
	{
		// Registers go under path with Host and returns go unchanged.
		Host.Register(path, go);
		return go;
	}

	/// <summary>
	/// The tag is set only when given; the parent is set before localPosition, so x, y and z are
	/// relative to it, and an inactive object is deactivated only after it is placed.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject { name = name };
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.SetParent(parent.transform);
		go.transform.localPosition = new Vector3(x, y, z);
		if (!active) go.SetActive(false);
		return go;
	}
}
