/*
 * Keeps an XP bar in step with saved user preferences, filling it as current points over max
 * points.
 */
using UnityEngine;
using UnityEngine.UI;


public class XpSystem : MonoBehaviour {

	public Image fillXpBar;
	private GameObject temp;
	private float targetPoints;

	// Use this for initialization
	public void Start () {
		UserPrefs.Load();
		fillXpBar.fillAmount = (float)UserPrefs.CurrentXpPoints / (float)UserPrefs.MaxXpPoints;
	}
	public void UpdateXpBar(int  value){
		// Points are added, saved and shown as a popup only while below the cap.
		if (UserPrefs.CurrentXpPoints < UserPrefs.MaxXpPoints) {
			UserPrefs.CurrentXpPoints += value;
			UserPrefs.Save();
			temp = Instantiate(Resources.Load("Effects/XpBar")) as GameObject;
			temp.GetComponent<XpBar>().Setpoints(value);
			Destroy(temp, 2);
		} 
		
		// Reaching the cap doubles it: 95 of 100 plus 5 gives 100, max becomes 200, and the bar
		// shows 0.5.
		if (UserPrefs.CurrentXpPoints >= UserPrefs.MaxXpPoints) {
			UserPrefs.MaxXpPoints *= 2;
			UserPrefs.Save();
		}

		fillXpBar.fillAmount = (float)UserPrefs.CurrentXpPoints / (float)UserPrefs.MaxXpPoints;

	}
	
}
