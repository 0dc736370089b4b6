/*
 * Checks the Quality component: with default memory it logs FullRes and keeps its NPCs active, and
 * with 1024 MB it logs HalfRes and deactivates them. FPS activates one or two of three level
 * objects after a step.
 */
using System;
using UnityEngine;
using Xunit;
using static LevelScene;

public class DeviceQualityTests : GameTest
{
	GameObject[] npcs;

	// The scene holds Quality with its NPC list set before it wakes.
	void Quality()
	{
		npcs = new[] { Obj("Student1"), Obj("Student2") };
		GameObject settings = Obj("Quality", active: false);
		settings.AddComponent<Quality>().npcs = npcs;
		settings.SetActive(true);
	}

	[Fact]
	public void ThisMachineGetsFullResWithItsNpcsAndFpsWakesLevelObjects()
	{
		Quality();
		GameObject[] objects = { Obj("Props1", active: false), Obj("Props2", active: false), Obj("Props3", active: false) };
		Obj("FPS").AddComponent<FPS>().level = objects;
		Host.Step();

		Assert.Contains("Quality level: FullRes", Log.ToString());
		Assert.DoesNotContain("HalfRes", Log.ToString());
		Assert.All(npcs, npc => Assert.True(npc.activeInHierarchy));
		// The range allows one or two of the level objects to be active after one step, but not
		// all three.
		Assert.InRange(Array.FindAll(objects, o => o.activeInHierarchy).Length, 1, 2);
	}

	[Fact]
	public void UnderEighteenHundredMegabytesGetsHalfResWithoutItsNpcs()
	{
		Host.SetMemorySize(1024);
		Quality();

		Assert.Contains("Quality level: HalfRes", Log.ToString());
		Assert.DoesNotContain("Quality level: FullRes", Log.ToString());
		Assert.All(npcs, npc => Assert.False(npc.activeInHierarchy));
	}
}
