/*
 * Activates a randomly chosen entry of level twice at start; both picks can land on the same
 * entry, and level must not be empty.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    public GameObject[] level;
    void Start()
    {
        level[Random.Range(0, level.Length)].SetActive(true);
        level[Random.Range(0, level.Length)].SetActive(true);
    }
    void Update()
    {
    }
}
