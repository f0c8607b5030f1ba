/*
 * Damps a ball that hits this object: its velocity is divided by a random 5 to 8, so 20 m/s
 * becomes 2.5 to 4 m/s, and its spin is cut to 20 percent.
 */
using UnityEngine;

public class ReduceBallVelWhenCollide : MonoBehaviour {

	int ballLayter;

    // Use this for initialization
    void Start () {
		ballLayter = LayerMask.NameToLayer ("ball");
	}
	
	void OnCollisionEnter(Collision collision)
	{
			foreach (var item in collision.contacts) {
				if(item.otherCollider.gameObject.layer == ballLayter ){
					item.otherCollider.gameObject.GetComponent<Rigidbody> ().velocity /= Random.Range (5f, 8f) ;
					item.otherCollider.gameObject.GetComponent<Rigidbody> ().angularVelocity *= 0.2f ;

					// Stops after the first ball contact, so a ball touching at several points is
					// slowed once.
					break;
				}
			}
	}
}
