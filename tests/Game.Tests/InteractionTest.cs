/*
 * Base for tests that drive a level through the player: the constructor builds a LevelScene for
 * the given index and hides all six context buttons, so any button shown later was shown by the
 * game. Item, Door and Npc build loose props outside any task, and Enter, Exit and Press feed the
 * player's trigger and the menu.
 */
using UnityEngine;
using static LevelScene;

/// <summary>A level scene with its context buttons hidden; the player's trigger meets objects, HUD buttons are pressed.</summary>
public abstract class InteractionTest : GameTest
{
	protected readonly LevelScene Level;
	protected readonly References Refs;

	protected InteractionTest(int levelIndex)
	{
		Level = new LevelScene(levelIndex);
		Refs = Level.Refs;
		foreach (GameObject button in new[] { Refs.Use, Refs.Pickup, Refs.Talk, Refs.Help, Refs.Open, Refs.Attack }) button.SetActive(false);
	}

	internal static GameObject Item(string name, string tag)
	{
		GameObject item = Obj(name, null, tag);
		item.AddComponent<BoxCollider>();
		return item;
	}

	/// <summary>A door trigger ("OpenItem") whose leaf swings to target_Rotation 90.</summary>
	internal static OpenBehaviour Door(string name)
	{
		OpenBehaviour door = Item(name, "OpenItem").AddComponent<OpenBehaviour>();
		door.TargetObj = Obj("Leaf", door.gameObject).transform;
		door.target_Rotation = 90f;
		return door;
	}

	internal static GameObject Npc(string name, bool bully, float z = 3)
	{
		GameObject npc = Obj(name, null, "NPC", z: z);
		npc.AddComponent<NavMeshAgent>();
		npc.AddComponent<Animator>();
		npc.AddComponent<SphereCollider>();
		npc.AddComponent<AnimalBehaviour>().isBully = bully;
		return npc;
	}

	protected void Enter(GameObject other) => Level.Player.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
	protected void Exit(GameObject other) => Level.Player.SendMessage("OnTriggerExit", other.GetComponent<Collider>());
	protected void Press(string button) => Level.Menu.OnButtonPress(button);
	protected string DialogText => Level.Tutorial.Dialog.GetComponentInChildren<UnityEngine.UI.Text>().text;
	/// <summary>
	/// Passes only when the points are less than 0.001 apart.
	/// </summary>
	protected static void Near(Vector3 expected, Vector3 actual) => Xunit.Assert.True(Vector3.Distance(expected, actual) < 1e-3f);
}
