/*
 * On wake, places the ball on a random side, resting at half its mesh height. Its depth is chosen
 * randomly between the ground point under the bottom tenth of the screen and 15 units short of the
 * door.
 */
using UnityEngine;

public class PutBall : MonoBehaviour {

    public GameObject door;
    public GameObject ball;

    void Awake() {
        var halfCameraHeight = Camera.main.orthographicSize * Camera.main.aspect;
        // Offset is twice orthographicSize·aspect minus 7.665; for example, a product of 6 gives x
        // = 4.335.
        float xOffset = halfCameraHeight + (halfCameraHeight - 3.665f) - 4f;
        if (Random.Range(0f, 1f) < 0.5) {
            xOffset *= -1;
        }

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 10f, 0));
        RaycastHit hit;
        Physics.Raycast(ray, out hit, float.MaxValue, 1 << LayerMask.NameToLayer("ground"));
        Vector3 hitPoint = hit.point;
        float overDT = 15f;

        // With r = 0 this gives door z − 15, and with r = 1 the raycast hit's z.
        float z = door.transform.position.z - overDT - (door.transform.position.z - hitPoint.z - overDT) * Random.Range(0f, 1f);
        ball.transform.position = new Vector3(xOffset * Random.Range(1f, 1f), ball.GetComponent<MeshRenderer>().bounds.size.y / 2, z);
    }	
}
