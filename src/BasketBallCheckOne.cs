/*
 * Sets a one-shot flag when a Ball-tagged collider enters this trigger; BasketBall clears it
 * between throws.
 */
using UnityEngine;

public class BasketBallCheckOne : MonoBehaviour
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
        }
    }

}
