/*
 * Toggles named effect objects by string key; only "levelcomplete" maps to an object, and any
 * other key is ignored.
 */
using UnityEngine;



public class PlayerParticleSystem : MonoBehaviour
{
	
	public GameObject LevelComplete;




    public void ShowHide(string type, bool value)
    {
        switch(type){
            
            case "levelcomplete":
                 LevelComplete.SetActive(value);
                break;
        
        }

    }
}
