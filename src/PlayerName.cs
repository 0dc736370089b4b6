/*
 * Shows the stored player name, or "June" when none is stored, and opens a single name popup on
 * request.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerName : MonoBehaviour
{
	public Text NamePlace;

	public void Start()
	{
		if (UserPrefs.Name != string.Empty)
		{
			NamePlace.text = UserPrefs.Name;
		}
		else
		{
			NamePlace.text = "June";
		}
	} 

	public void OpenNamePanel()
	{
		if (!GameObject.FindWithTag ("Namepopup"))
		{
			Instantiate (Resources.Load ("uGUIMenus/NamePopup"));
		}
	} 
}
