/*
 * When the ball hits this player, passes the contact point and three times the ball's velocity to
 * ShakeBack.onHit.
 */
using UnityEngine;

public class PlayerModel : MonoBehaviour {

    void OnCollisionEnter(Collision collision) {
        if (collision.collider.tag == "ball") {
            GetComponent<ShakeBack>().onHit(collision.transform.position, collision.rigidbody.velocity * 3f);
        }
    }
}
