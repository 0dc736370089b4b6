using UnityEngine;
using System.Collections;

/// <summary>
/// The scene's player and HUD buttons, for scripts that cannot hold their own links.
/// </summary>
public class References : SingletonForScripts<References>
{
	public GameObject player;

	public GameObject Use, Pickup, Talk, Help, Open, Attack;

	/// <summary>
	/// Full-screen panel that FadeIn clears after the player is moved.
	/// </summary>
	public CanvasGroup FadePanel;

	/// <summary>
	/// A button missing from the scene is skipped.
	/// </summary>
	public void ShowHideButton(ButtonType type, bool show)
	{
		GameObject button = null;
		switch (type)
		{
			case ButtonType.UseButton:
				button = Use;
				break;
			case ButtonType.PickupButton:
				button = Pickup;
				break;
			case ButtonType.TalkButton:
				button = Talk;
				break;
			case ButtonType.HelpButton:
				button = Help;
				break;
			case ButtonType.OpenButton:
				button = Open;
				break;
			case ButtonType.AttackButton:
				button = Attack;
				break;
		}

		if (button != null)
		{
			button.SetActive(show);
		}
	}

	/// <summary>
	/// Starts the panel black and clears it in about one second. Runs on the caller's
	/// StartCoroutine (PlayerTrigger).
	/// </summary>
	public IEnumerator FadeIn()
	{
		if (FadePanel == null)
		{
			yield break;
		}

		FadePanel.alpha = 1;
		while (FadePanel != null && FadePanel.alpha > 0)
		{
			yield return null;
			if (FadePanel != null)
			{
				FadePanel.alpha = Mathf.Clamp(FadePanel.alpha - Time.deltaTime, 0, 1);
			}
		}
	}
}
