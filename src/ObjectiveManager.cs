/*
 * Shows the current level's objectives one line at a time in a UI text and slides the objective
 * panel in or out. Constants.selectedLevel picks one of the per-level string arrays. The shared
 * counter Number indexes into that array and advances on each NextObjective call, so callers step
 * through the objectives in order. Start shows the first line and toggles the panel visible, and
 * Visible switches between the Up and down tweens.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveManager : SingletonForScripts<ObjectiveManager>
{

    public GameObject Objective;
    public Text ObjectiveText;
    public bool isvisible;
    public ITweenMagic Up, down;
    /// <summary>
    /// Index of the next objective line to show. It starts at 0 and only ever goes up, so it counts
    /// NextObjective calls for the life of this component.
    /// </summary>
    int Number;

    string[] Level1 = new string[]
    {"Find and ring the school bell."};

    string[] Level2 = new string[]
    {"Go to the science lab and swap tags of elements.","Your teacher will be coming down shortly. Run away!"};

    string[] Level3 = new string[]
    {"Find and pickup the banana peel.","Now go and stand at the position.","Your teacher will be coming down shortly. Throw the banana peel so that your teacher fall down."};

    string[] Level4 = new string[]
    {"Find and pick the paper ball.","Stand at the given position and throw it on the teacher.","Now run to the parking area otherwise she'll take you to the principal's office."};

    string[] Level5 = new string[]
    {"Pick up the comment paper.","Place it on the back of the girl sitting on first desk and Avoid teacher.","Go you have less time"};

    string[] Level6 = new string[]
    {"Pickup the pin.","Now place it on the teacher's chair in the front.","Now get back to your seat in the back."};

    string[] Level7 = new string[]
    {"Some one is teasing your friends. Go to the basketball court and help them"};

    string[] Level8 = new string[]
    {"Think of a way to make your teacher happy.","Stand in front of her and dance.","Go to canteen and buy a chocolate for her from the vending machine.","Pick up the chocolate.","Now go and give this chocolate to your teacher."};

    string[] Level9 = new string[]
    {"Go to the teacher's desk to steal her food before she comes back.","Go back to your seat. Hurry up!"};

    string[] Level10 = new string[]
    {"Find her and steal her assignment.","Now throw it in the dustbin."};

    string[] Level11 = new string[]
    {"Switch off the electricity button."};

    string[] Level12 = new string[]
    {"Go to the locker room and find the right locker","Use the class bell outside Admin room to empty the locker room","Go to Locker room and paste the note in your crush's locker"};

    string[] Level13 = new string[]
    {"Go to the parking area.","Now pick up fruits and throw at your friends. You have to hit your friend 4 times to complete the level."};

    string[] Level14 = new string[]
    {"Go to Basketball ground to save yourself from punishment."};

    string[] Level15 = new string[]
    {"Go to the parking area and puncture your teacher's car."};
    

    void Start()
    {
        // This runs first so the text holds the opening objective before the panel appears.
        // isvisible starts false, so the Visible call flips it to true and turns on the Up tween.
        NextObjective();
        Visible();
        
        // For these level numbers the panel is switched off right after setup.
        if(Constants.selectedLevel ==15 || Constants.selectedLevel == 16 || Constants.selectedLevel == 17)
        {
            Objective.SetActive(false);
        }
    }

    public void NextObjective()
    {
        // A level with no matching case leaves both the text and the counter unchanged.
        switch (Constants.selectedLevel)
        { 
            case (int)e_LevelType.level1:
                ShowText(Level1);
                break;
            case (int)e_LevelType.level2:
                ShowText(Level2);
                break;
            case (int)e_LevelType.level3:
                ShowText(Level3);
                break;
            case (int)e_LevelType.level4:
                ShowText(Level4);
                break;
            case (int)e_LevelType.level5:
                ShowText(Level5);
                break;
            case (int)e_LevelType.level6:
                ShowText(Level6);
                break;
            case (int)e_LevelType.level7:
                ShowText(Level7);
                break;
            case (int)e_LevelType.level8:
                ShowText(Level8);
                break;
            case (int)e_LevelType.level9:
                ShowText(Level9);
                break;
            case (int)e_LevelType.level10:
                ShowText(Level10);
                break;
            case (int)e_LevelType.level11:
                ShowText(Level11);
                break;
            case (int)e_LevelType.level12:
                ShowText(Level12);
                break;
            case (int)e_LevelType.level13:
                ShowText(Level13);
                break;
            case (int)e_LevelType.level14:
                ShowText(Level14);
                break;
            case (int)e_LevelType.level15:
                ShowText(Level15);
                break;
            
        }
    
    }
    /// <summary>
    /// Shows array[Number] and advances the counter, and once the array is used up it deactivates
    /// the panel instead. Level3 has three lines: the first three calls show entries 0, 1 and 2 and
    /// leave Number at 3, and the fourth call hides the panel.
    /// </summary>
    void ShowText(string[] array)
    {
        if (Number < array.Length)
        {
            ObjectiveText.text = array[Number];
            Number++;
        }
        else
        {
            Objective.SetActive(false);
        }

    }


    public void Visible()
    {
        // Each call toggles the state. The tween being left is disabled before the other is
        // enabled, so only one of Up and down stays enabled.
        isvisible = !isvisible;
        if (isvisible)
        {
            down.enabled = false;
            Up.enabled = true;
        }
        if (!isvisible)
        {
            // Only hiding plays the thud sound, through the SoundManager singleton.
            SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.THUDSOUND);
              Up.enabled = false;
            down.enabled = true;
        }

    }
}
