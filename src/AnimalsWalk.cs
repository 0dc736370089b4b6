/*
 * Caches the NavMeshAgent and Animator on this object when it starts; its per-frame Update has no
 * body.
 */
using UnityEngine;

public class AnimalsWalk : MonoBehaviour {
    NavMeshAgent _agent;
    float randomwait;
    Vector3 RandomPoint;

    Animator _ani;

    void Start() {
        _agent = GetComponent<NavMeshAgent>();
        _ani = GetComponent<Animator>();
    }
    // Update is called once per frame
    void Update() {

        
    }
}
