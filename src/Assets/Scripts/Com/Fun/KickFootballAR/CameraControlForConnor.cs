/*
 * Moves this object along z, from the door's z and the child orthographic camera's view width; x
 * and y stay as they are.
 */
using UnityEngine;

public class CameraControlForConnor : MonoBehaviour
{
	public GameObject door;
	public GameObject ball;

	private Camera m_Camera;
	private float toDoorDis = 3f; 

	private void Awake(){
		m_Camera = GetComponentInChildren<Camera> ();

	}
	// Use this for initialization
	void Start () {
		SetStartPositionAndSize ();
	}
	
	 public void  SetStartPositionAndSize () {
		// Visible width in world units: half-height times aspect, doubled.
		float newSize = m_Camera.orthographicSize * m_Camera.aspect * 2;
		float newZpos = door.transform.position.z - (newSize / 2 - toDoorDis); 
		transform.position = new Vector3 (transform.position.x, transform.position.y, newZpos);
	}
}
