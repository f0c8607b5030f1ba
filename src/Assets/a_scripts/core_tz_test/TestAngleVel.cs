using UnityEngine;

public class TestAngleVel : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Each frame, sets the spin to one radian per second around the object's own local X axis.
        GetComponent<Rigidbody>().angularVelocity = transform.rotation * new Vector3(1, 0, 0);
    }
}
