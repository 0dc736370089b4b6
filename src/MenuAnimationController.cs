using UnityEngine;

/// <summary>
/// Empty handlers, presumably so animation events on menu clips find a receiver.
/// </summary>
public class MenuAnimationController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void hitsound()
    {
    }
    public void AttackHitEvent()
    {
    }

    public void AttackStartEvent()
    {
    }

    public void HideWeapon()
    {
    }
   
    
}
