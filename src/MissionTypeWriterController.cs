/*
 * Logs a level-start event and types a mission text one character at a time, then removes itself
 * and updates the menu bar through QuestSystem.MenuCheck.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MissionTypeWriterController : MonoBehaviour {

    [SerializeField]
    private Text levelPrintText;

    private string[] LEVEL_DESCRIPTION;

    public bool MenuCheck;

    // Use this for initialization
    void Start ()
    {
        // The level is logged one-based: selectedLevel 0 logs ":1".
        SingeltonBase<GAManager>.Instance.LogDesignEvent("GamePlay:LevelStart:" + (Constants.selectedLevel+1).ToString());
    }
	
    /// <summary>
    /// Each character adds 0.05 seconds, so 20 characters take about one second, followed by a
    /// 2-second hold.
    /// </summary>
    public IEnumerator TypeWriter(string stringlevelText)
    {

        int index = 0;
        string newText = string.Empty;
        while (index < stringlevelText.Length)
        {
            newText += stringlevelText[index++];
            levelPrintText.text = newText;
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(2);
        // Destroy takes effect at the end of the frame, so the menu-bar lines below still run.
        Destroy(this.gameObject);
        // The menu bar is shown again only once MenuCheck is already true; otherwise this run just
        // sets MenuCheck.
        if (GameObject.FindWithTag("MenuBar") && FindObjectOfType<QuestSystem>().MenuCheck)
            GameObject.FindWithTag("MenuBar").GetComponent<CanvasGroup>().alpha = 1;
        else
            FindObjectOfType<QuestSystem>().MenuCheck = true;
    }
    public void onBtnClick()
    {
        Destroy(this.gameObject);
    }
}
