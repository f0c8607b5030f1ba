/*
 * Keeps this camera matched to the active scene camera's position, rotation and orthographic size
 * until the shot; it is disabled entirely during replays.
 */
using UnityEngine;

public class DragDirectionCam : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
		if(GameSession.isReplay)
        {
            enabled = false;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        // After the shot it stops following and holds its last pose.
        if (!GameSession.instance.shooted)
        {
            var main = InitScene.instance.enableCam.GetComponent<Camera>();
            var comp = GetComponent<Camera>();
            transform.position = main.transform.position;
            transform.rotation = main.transform.rotation;
            comp.orthographicSize = main.orthographicSize;
        }

    }
}
