using UnityEngine;
using UnityEngine.UI;

public class PlayerHealthBarController : MonoBehaviour {
	
	Image healthBar;
	
	// Use this for initialization
	void Start () {
		healthBar = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Health must be 0..1 because it goes straight into fillAmount.
	/// </summary>
	public void setHealth(float health){
		healthBar.fillAmount = health;
	}
}
