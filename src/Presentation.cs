/*
 * Update walks the object along a fixed path at 0.75 units per second. It moves along its local
 * left until x reaches 35.5, turns 180 degrees once, and moves back until x falls to 20. It then
 * turns 90 degrees once and stands still.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Presentation : MonoBehaviour
{
    bool rotated = false;
    bool move;
    bool left = true;

    private void Start()
    {
    }

    void Update()
    {
        if (transform.position.x < 35.5f && left)
        {
            transform.Translate(Vector3.left * (Time.deltaTime * 0.75f));
               
        }
        else if(!rotated)
        {
            left = false;
            transform.Rotate(0, 180, 0);
            rotated = true;
        }
        else if (transform.position.x > 20f)
        {
            transform.Translate(Vector3.left * (Time.deltaTime * 0.75f));

        }
        else if(!move){

            transform.Rotate(0, -90f, 0);
            move = true;
        }
       
        
       
    }
}
