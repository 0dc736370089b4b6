/*
 * Shows the value as, for example, "XP 25+" for 25.
 */
using UnityEngine;
using UnityEngine.UI;

public class XpBar : MonoBehaviour
{
	public Text UIText; 

	public void Setpoints(int value )
	{
		UIText.text = "XP " + value + "+";
	}
}
