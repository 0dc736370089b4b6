/*
 * Checks saved preferences and the sound components against a small hand-built scene: a name label
 * with its popup prefab, music watched by soundcheck, a button's click sound and an eight-note
 * piano. UserPrefs values are saved, overwritten and loaded again to show the round trip. Sound
 * calls are checked through the clip names each AudioSource records.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LevelScene;

public class SettingsTests : GameTest
{
	PlayerName playerName;
	AudioSource music, piano, button;
	PianoManager pianoManager;
	playSound click;

	/// <summary>The menu's name label, its music (soundcheck), a button's click sound and the piano's eight keys.</summary>
	public SettingsTests()
	{
		playerName = Obj("PlayerName").AddComponent<PlayerName>();
		playerName.NamePlace = Obj("Name").AddComponent<Text>();
		Prefab("uGUIMenus/NamePopup", Obj("NamePopup", null, "Namepopup"));
		GameObject musicObject = Obj("Music");
		music = musicObject.AddComponent<AudioSource>();
		musicObject.AddComponent<soundcheck>();
		click = Obj("Button").AddComponent<playSound>();
		click.clip = new AudioClip { name = "Click" };
		pianoManager = Obj("Piano").AddComponent<PianoManager>();
		piano = pianoManager.Source = pianoManager.gameObject.AddComponent<AudioSource>();
		pianoManager.PianoNodes = Enumerable.Range(1, 8).Select(i => new AudioClip { name = "Note" + i }).ToArray();
	}

	static string[] Names(AudioSource source) => source.played.Select(c => c.name).ToArray();

	[Fact]
	public void SavedSettingsComeBackTheNameShowsAndTheSoundsPlay()
	{
		UserPrefs.Name = "Ann";
		UserPrefs.CurrentXpPoints = 30;
		UserPrefs.MaxXpPoints = 200;
		UserPrefs.Save();
		// These values are overwritten so that Load, and not the earlier assignments, is what
		// restores the saved values.
		UserPrefs.Name = "";
		UserPrefs.CurrentXpPoints = 0;
		UserPrefs.MaxXpPoints = 100;
		UserPrefs.Load();
		Assert.Equal(("Ann", true, true, 30, 200), (UserPrefs.Name, UserPrefs.isSound, UserPrefs.isMusic, UserPrefs.CurrentXpPoints, UserPrefs.MaxXpPoints));

		Host.Step();
		Assert.Equal("Ann", playerName.NamePlace.text);
		playerName.OpenNamePanel();
		playerName.OpenNamePanel();
		Assert.Single(GameObject.FindGameObjectsWithTag("Namepopup"));
		// Destroy takes effect at the end of the frame, hence the step before the popup is opened
		// again.
		Object.Destroy(GameObject.FindWithTag("Namepopup"));
		Host.Step();
		playerName.OpenNamePanel();
		Assert.Single(GameObject.FindGameObjectsWithTag("Namepopup"));

		SoundManager.Instance.PlaySound(GameManager.SoundState.SCHOOLBELL);
		SoundManager.Instance.playOtherSound(12);
		Assert.Equal(new[] { "SCHOOLBELL", "OtherSound12" }, Names(SoundManager.Instance.GetComponent<AudioSource>()));
		Assert.True(music.isPlaying);

		click.PlaySound();
		click.PlaySound();
		// The source is fetched only after PlaySound. In the sound-off test the button has no
		// AudioSource at all.
		button = click.GetComponent<AudioSource>();
		Assert.Equal(0.4f, button.volume);
		Assert.Equal(new[] { "Click", "Click" }, Names(button));

		Assert.False(piano.mute);
		// Ten keys are pressed, yet exactly the eight notes are recorded, once each and in order,
		// so two of the presses play nothing.
		for (int key = 0; key <= 9; key++) pianoManager.PlayPiano(key);
		Assert.Equal(pianoManager.PianoNodes.Select(c => c.name), Names(piano));
	}

	[Fact]
	public void NothingSavedGivesTheDefaultsAndJune()
	{
		Assert.Equal(("", true, true, 0, 100), (UserPrefs.Name, UserPrefs.isSound, UserPrefs.isMusic, UserPrefs.CurrentXpPoints, UserPrefs.MaxXpPoints));
		Host.Step();
		// With no saved name, the label falls back to June.
		Assert.Equal("June", playerName.NamePlace.text);
	}

	[Fact]
	public void SoundAndMusicOffSilenceEverySource()
	{
		UserPrefs.isSound = UserPrefs.isMusic = false;
		UserPrefs.Save();
		UserPrefs.isSound = UserPrefs.isMusic = true;
		UserPrefs.Load();
		Assert.False(UserPrefs.isSound || UserPrefs.isMusic);

		music.Play();
		Host.Run(0.1f);
		Assert.False(music.isPlaying);
		Assert.True(piano.mute);
		SoundManager.Instance.PlaySound(GameManager.SoundState.SCHOOLBELL);
		SoundManager.Instance.playOtherSound(12);
		// With sound off, the SoundManager gets no AudioSource at all rather than a muted one.
		Assert.Null(SoundManager.Instance.GetComponent<AudioSource>());
		click.PlaySound();
		Assert.Null(click.GetComponent<AudioSource>());
	}

	[Fact]
	public void ResultScreensStopTheMusicUntilTheyAreGone()
	{
		foreach (string tag in new[] { "LevelExit", "LevelComplete", "LevelFail" })
		{
			// For each result-screen tag the music plays, a tagged object stops it by the next
			// step, and the music resumes within 0.04 s of the screen's removal.
			Host.Step();
			Assert.True(music.isPlaying);
			GameObject screen = Obj("Screen", null, tag);
			Host.Step();
			Assert.False(music.isPlaying);
			Object.Destroy(screen);
			Host.Run(0.04f);
			Assert.True(music.isPlaying);
		}
	}
}
