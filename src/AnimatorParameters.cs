/*
 * Static helpers that set the Animator bool parameters Walk, Run and Idle on a given object so
 * that exactly one of them is true.
 */
using UnityEngine;

public class AnimatorParameters : MonoBehaviour
{
    public static string Walk = "Walk";
    public static string Run = "Run";
    public static string Idle = "Idle";

    private void Start()
    {
    }

    private void Update()
    {

    }

    /// <summary>
    /// Every helper writes all three bools, so switching from any state needs no knowledge of the
    /// previous one; the object must have an Animator.
    /// </summary>
    public static void ToWalking(GameObject player)
    {
        player.GetComponent<Animator>().SetBool(Walk, true);
        player.GetComponent<Animator>().SetBool(Run, false);
        player.GetComponent<Animator>().SetBool(Idle, false);
    }
    public static void ToRunning(GameObject player)
    {
        player.GetComponent<Animator>().SetBool(Walk, false);
        player.GetComponent<Animator>().SetBool(Run, true);
        player.GetComponent<Animator>().SetBool(Idle, false);
    }
    public static void ToIdle(GameObject player)
    {
        player.GetComponent<Animator>().SetBool(Walk, false);
        player.GetComponent<Animator>().SetBool(Run, false);
        player.GetComponent<Animator>().SetBool(Idle, true);
    }
}
