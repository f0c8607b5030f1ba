/*
 * Smoothly steers a Rigidbody's spin toward targetAngleVel over 0.2 seconds, then removes itself.
 * The component is also removed as soon as the body touches anything outside the "ground" layer.
 */
using UnityEngine;

public class SetAngleVel : MonoBehaviour
{
    Rigidbody _rig;
    float _startTime;
    public Vector3 targetAngleVel;
    float totalTime = 0.2f;
    // Use this for initialization
    void Start()
    {
        _startTime = Time.time;
        _rig = GetComponent<Rigidbody>();
        _rig.angularVelocity = Vector3.zero;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // The fraction of the blend window that has elapsed. For example, 0.1 s after Start this
        // is 0.5, and any time past 0.2 s it is clamped to 1.
        float percent = (Time.time - _startTime) / totalTime;
        if(percent > 1)
        {
            percent = 1;
            // Destroy takes effect after this frame, so the lerp below still runs once with
            // percent 1 and sets the exact target.
            Destroy(this);
        }

        // Each step lerps from the current velocity rather than the starting one, so the approach
        // speeds up as percent grows.
        _rig.angularVelocity = Vector3.Lerp(_rig.angularVelocity, targetAngleVel, percent);
    }

    void OnCollisionEnter(Collision collision)
    {
        foreach(ContactPoint cp in collision.contacts)
        {
            // A single contact with a non-ground collider ends the steering, and the spin is left
            // as physics leaves it.
            if (cp.otherCollider.gameObject.layer != LayerMask.NameToLayer("ground"))
            {
                Destroy(this);
                break;
            }
        }
    }
}
