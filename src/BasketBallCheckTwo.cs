/*
 * Second hoop trigger: on the first Ball entry it sets its flag and, if the first check has
 * already passed, scores the current try and spawns the Perfect effect.
 */
using UnityEngine;

public class BasketBallCheckTwo : MonoBehaviour
{

    public bool isBallPassed;



    void Start()
    {
        isBallPassed = false;
    }

    void OnTriggerEnter(Collider obj)
    {
        if (obj.CompareTag("Ball") && !isBallPassed)
        {
            isBallPassed = true;

            if (FindObjectOfType<BasketBallCheckOne>() && FindObjectOfType<BasketBallCheckOne>().isBallPassed)
            {
                FindObjectOfType<BasketBall>().HitSuccessfulTry();
                Instantiate(Resources.Load("Effects/Perfect"));
            }
        }
    }

}
