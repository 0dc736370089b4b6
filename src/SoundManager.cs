using UnityEngine;

/// <summary>
/// Plays the game's sound effects through one AudioSource, only while UserPrefs.isSound is on.
/// </summary>
public class SoundManager : SingeltonBase<SoundManager>
{
	// The clips are art: blank placeholders named for what they are, made on first use.
	private AudioClip[] stateSounds;
	private AudioClip[] otherSounds;
	private AudioSource source;

	public void PlaySound(GameManager.SoundState state)
	{
		if (!UserPrefs.isSound)
		{
			return;
		}

		Setup();
		source.PlayOneShot(stateSounds[(int)state]);
	}

	/// <summary>
	/// Sounds that have no SoundState, by index (0 to 16).
	/// </summary>
	public void playOtherSound(int index)
	{
		if (!UserPrefs.isSound)
		{
			return;
		}

		Setup();
		if (index < 0 || index >= otherSounds.Length)
		{
			Debug.Log("No sound at index " + index);
			return;
		}
		source.PlayOneShot(otherSounds[index]);
	}

	void Setup()
	{
		if (source == null)
		{
			source = GetComponent<AudioSource>();
			if (source == null)
			{
				source = gameObject.AddComponent<AudioSource>();
			}
		}

		if (stateSounds == null)
		{
			stateSounds = new AudioClip[System.Enum.GetNames(typeof(GameManager.SoundState)).Length];
			for (int i = 0; i < stateSounds.Length; i++)
			{
				stateSounds[i] = new AudioClip { name = ((GameManager.SoundState)i).ToString() };
			}

			otherSounds = new AudioClip[17];
			for (int i = 0; i < otherSounds.Length; i++)
			{
				otherSounds[i] = new AudioClip { name = "OtherSound" + i };
			}
		}
	}
}
