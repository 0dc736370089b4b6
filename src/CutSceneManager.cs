/*
 * Plays the opening sequence and then sends the game on to a loading screen for the play scene or
 * the main menu. On Start, a selected level of 0 turns on the first cut-scene object, and levels 1
 * to 24 go straight to loading the play scene. The remaining public methods run the fade-out,
 * story text, skip and continue steps. The typewriter coroutine writes the story text into the
 * shared text field one character at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CutSceneManager : MonoBehaviour {

    public Animator CutSceneLayer;
    public GameObject[] CutScene;
    public GameObject StoryLinePaper;
    public Text StoryLineTxt;
    public Text TheENd;
    public Button SkipBtn;
    public void Start()
    {
        // WaitForSeconds runs on scaled time, so the typewriter would stall at a time scale of 0;
        // resetting it to 1 keeps the delays running.
        Time.timeScale = 1;
        // The paper stays hidden until LoadStoryText shows it, so the typewriter never writes into
        // a visible empty sheet.
        StoryLinePaper.SetActive(false);
        PlayCutScene();
    }

    public void FadeOut() {

        // Integer division groups levels in threes for the event name, e.g. level 7 gives 7 / 3 =
        // 2, so "GamePlay:Stage:2" is logged.
        GAManager.Instance.LogDesignEvent("GamePlay:Stage:" + ((Constants.selectedLevel) / 3));

        // The animator's "fadeOut" trigger only starts the fade; nothing in this class loads a
        // scene after it.
        CutSceneLayer.SetTrigger("fadeOut");
    }

    public void LoadNextLevel() {
        GameManager.Instance.LoadLoadingScreen(GameManager.SceneIndexes.PLAYSCENE);
    }

    public void LoadMainMenu()
    {
        GameManager.Instance.LoadLoadingScreen(GameManager.SceneIndexes.MAINMENU);
    }

    public void LoadStoryText() {
        StoryLinePaper.SetActive(true);
        // Only the first story line is typed, whatever level is selected.
        StartCoroutine(TypeWriter(Constants.StoryLine[0]));
    }

    private void PlayCutScene()
    {
        // Level 0 is the only case that shows a cut scene; 1 to 24 load the play scene on the
        // first frame, and any other value does nothing.
        switch (Constants.selectedLevel)
        {
            case 0:
                CutScene[0].SetActive(true);
                break;
            case 1:
                LoadNextLevel();
                break;
            case 2:
                LoadNextLevel();
                break;
            case 3:
                LoadNextLevel();

                break;
            case 4:
                LoadNextLevel();
                break;
            case 5:
                LoadNextLevel();
                break;
            case 6:
                LoadNextLevel();
                break;
            case 7:
                LoadNextLevel();
                break;
            case 8:
                LoadNextLevel();
                break;

            case 9:
                LoadNextLevel();
                break;
            case 10:
                LoadNextLevel();
                break;
            case 11:
                LoadNextLevel();
                break;
            case 12:
                LoadNextLevel();
                break;


            case 13:
                LoadNextLevel();
                break;


            case 14:
                LoadNextLevel();
                break;


            case 15:
                LoadNextLevel();
                break;


            case 16:
                LoadNextLevel();
                break;
            case 17:
                LoadNextLevel();
                break;
            case 18:
                LoadNextLevel();
                break;


            case 19:
                LoadNextLevel();
                break;
            case 20:
                LoadNextLevel();
                break;
            case 21:
                LoadNextLevel();
                break;
            case 22:
                LoadNextLevel();
                break;
            case 23:
                LoadNextLevel();
                break;


            case 24:                
                LoadNextLevel();
                break;
        }
    }
    void showTheEnd() {
        TheENd.gameObject.SetActive(true);
    }

    /// <summary>
    /// Appends one character every 0.065 s, so a 20-character line takes about 1.3 s. It then waits
    /// 2 s and ends without calling anything else.
    /// </summary>
    IEnumerator TypeWriter(string stringlevelText)
    {
        int index = 0;
        string text = "";
        while (index < stringlevelText.Length)
        {
            text += stringlevelText[index++];
            StoryLineTxt.text = text;
            yield return new WaitForSeconds(0.065f);
        }
        yield return new WaitForSeconds(2f);
    }
    public void Skip() {
        // Disabling the button first keeps a second click from starting another load while this
        // one is under way.
        SkipBtn.interactable = false;
        SoundManager.Instance.PlaySound(GameManager.SoundState.BUTTONCLICKSOUND);
        LoadNextLevel();
    }
    public void Continue()
    {
        // Only plays the click sound; it does not change the scene or the story text.
        SoundManager.Instance.PlaySound(GameManager.SoundState.BUTTONCLICKSOUND);
    }

}
