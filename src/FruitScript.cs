/*
 * Tracks one throwable fruit and filters its collisions. Start picks a non-trigger BoxCollider as
 * _col, the last one found if there are several. Collisions with the player are ignored for good.
 * Collisions with NPCs are ignored for two seconds unless shouldHitNpc is set, and touching ground
 * clears that flag. While the flag is set, entering an object whose name contains FruitTrigger
 * reports a hit to FruitsFight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FruitScript : MonoBehaviour
{
    public bool inHand;
    public bool shouldHitNpc;
    public BoxCollider _col;

    // Start is called before the first frame update
    void Start()
    {
        foreach (var col in GetComponents<BoxCollider>())
        {
            if (!col.isTrigger)
            {
                _col = col;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Physics.IgnoreCollision(_col, collision.collider);
        }

        if (collision.gameObject.CompareTag("LevelsNPC") && !shouldHitNpc)
        {
            Physics.IgnoreCollision(_col, collision.collider);
            StartCoroutine(StopIgnoring(_col, collision.collider, 2.0f));
        }

        if (collision.gameObject.CompareTag("ground"))
        {
            shouldHitNpc = false;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.name.Contains("FruitTrigger") && shouldHitNpc)
        {
            FindObjectOfType<FruitsFight>().FriendHit();
        }
    }

    IEnumerator StopIgnoring(Collider col1, Collider col2, float time)
    {
        yield return new WaitForSeconds(time);
        Physics.IgnoreCollision(col1, col2, false);
    }
}
