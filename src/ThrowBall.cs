/*
 * Throws this object: Throw plays a sound and schedules applyforce 0.5 seconds later. applyforce
 * detaches the object, makes its Rigidbody dynamic and applies two impulses of size Force along
 * Direction's up and forward axes.
 */
using UnityEngine;

public class ThrowBall : MonoBehaviour {
    public float Force;
    public Transform Direction;

    public bool throwActive;


    public void Throw(float _force) {
        if (!throwActive) {

            SingeltonBase<SoundManager>.Instance.playOtherSound(2);


            // throwActive is set only when the force is applied, so a second Throw inside the 0.5
            // s delay replaces Force; the later applyforce call then does nothing.
            Force = _force;
            Invoke("applyforce", 0.5f);
        }
    }

    void applyforce() {
        if (!throwActive) {
            throwActive = true;
            gameObject.transform.SetParent(null);
            GetComponent<Rigidbody>().isKinematic = false;
            // Up and forward are perpendicular, so the combined impulse is Force × √2 at 45
            // degrees; Force 5 gives about 7.07.
            GetComponent<Rigidbody>().AddForce(Direction.up * Force, ForceMode.Impulse);
            GetComponent<Rigidbody>().AddForce(Direction.forward * Force, ForceMode.Impulse);
        }
    }
}
