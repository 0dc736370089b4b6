/*
 * Each time the object is enabled, it raycasts down from its Awake position. It then moves offset
 * units along the hit normal, measured from offsetGameObject or else from the hit point. With no
 * hit it stays put.
 */
using UnityEngine;

public class OffsetOnNormal : MonoBehaviour
{
    public float offset=1f;
    public GameObject offsetGameObject;
    Vector3 startPosition;

    void Awake()
    {
        startPosition=transform.position;
    }

    void OnEnable()
    {
        RaycastHit hit;
        if (!Physics.Raycast(startPosition,Vector3.down,out hit))
            return;
        
        if(offsetGameObject != null)
        {
            transform.position=offsetGameObject.transform.position+hit.normal*offset;
        }
        else{
            transform.position=hit.point+hit.normal*offset;
        }
    }
    void Update()
    {
        
    }
}
