/*
 * Swaps the player between the objects named MoveOutSide and MoveInSide with a fade. The Move flag
 * blocks another swap for 5 seconds, so landing inside the opposite trigger does not send the
 * player straight back.
 */
using UnityEngine;

public class PlayerTrigger : MonoBehaviour {

    bool Move;

    void OnTriggerEnter(Collider c) {

        if ((c.name.Equals("MoveOutSide")) && !Move) {
            transform.position= GameObject.Find("MoveInSide").transform.position;
            Move = true;
            Invoke("Reset", 5.0f);
            StartCoroutine(SingletonForScripts<References>.Instance.FadeIn());
        }

        if ((c.name.Equals("MoveInSide")) && !Move) {
            transform.position = GameObject.Find("MoveOutSide").transform.position;
            Move = true;
            Invoke("Reset", 5.0f);
            StartCoroutine(SingletonForScripts<References>.Instance.FadeIn());
        }
    }

    void Reset() {
        Move = false;
    }

}
