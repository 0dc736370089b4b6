using UnityEngine;

/// <summary>
/// The HUD buttons that References.ShowHideButton shows or hides.
/// </summary>
public enum ButtonType
{
	UseButton,
	PickupButton,
	TalkButton,
	HelpButton,
	OpenButton,
	AttackButton
}
