/*
 * Shared singleton that plays sound 4 and spawns a Dialog prefab at the origin. The prefab's
 * ChatPanel gets the text, target, side and lifetime, then places the bubble and destroys it.
 */
using UnityEngine;

public class ChatManager : SingletonForScripts<ChatManager>
{
    public GameObject Dialog;
    GameObject temp;
    public void ShowDialog(GameObject obj, string dialog = "No", PositionSet Pos = PositionSet.up, int DestroyTime = 20)
    {
        SingeltonBase<SoundManager>.Instance.playOtherSound(4);
        temp = Instantiate(Dialog, Vector3.zero, Quaternion.identity) as GameObject;
        temp.GetComponentInChildren<ChatPanel>().SetDialog(dialog, obj, Pos, DestroyTime);
    }   
   

    void Start()
    {
      
    }
}
