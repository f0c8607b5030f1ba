using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Picks one of three cameras at Start and keeps the ball framed horizontally.
/// </summary>
public class CameraControl : MonoBehaviour {
	public static CameraControl instance;
	public Camera leftConnorCam;
	public Camera rightConnorCam;
	private Camera m_Camera;                        // Used for referencing the camera.
	public float m_DampTime = 0.2f;                 // Approximate time for the camera to refocus.
	public float m_ScreenEdgeBuffer = 4f;           // Space between the top/bottom most target and the screen edge.
	public float m_MinSize = 6.5f;                  // The smallest orthographic size the camera can be.
	private float m_ZoomSpeed;                      // Reference speed for the smooth damping of the orthographic size.
	private Vector3 m_MoveVelocity;                 // Reference velocity for the smooth damping of the position.
	private Vector3 m_DesiredPosition;              // The position the camera is moving towards.


    public GameObject door;
	public GameObject ball;
    private float doorToTopDis = 8f;
    private float doorToLineDis = 2f;

    void Awake() {
        instance = this;
		m_Camera = GetComponentInChildren<Camera> ();
    }

	void FixedUpdate(){
	}

	void Move() {
		// Smoothly transition to that position.
		transform.position = Vector3.SmoothDamp(transform.position, m_DesiredPosition, ref m_MoveVelocity, m_DampTime);
	}

	void Zoom() {
		// Find the required size based on the desired position and smoothly transition to that size.
		float requiredSize = FindRequiredSize();
		m_Camera.orthographicSize = Mathf.SmoothDamp(m_Camera.orthographicSize, requiredSize, ref m_ZoomSpeed, m_DampTime);
	}

	float FindRequiredSize() {
		Vector3 averagePos = Vector3.zero;

		// Start the required size at 0.
        float size = 0f;

		List<Vector3> targetObjts = new List<Vector3>();
		targetObjts.Add (door.transform.position);
		targetObjts.Add (ball.transform.position);
		// Go through all the targets...
		for(int i = 0; i < targetObjts.Count; i++){
			// Find the position of the target in the camera's local space.
			var pos = transform.InverseTransformPoint(targetObjts[i]);
			// averagePos stays zero, so extents are measured from the camera's local origin.
			var j = pos - averagePos;
			size = Mathf.Max (size, Mathf.Abs (j.y));
			// Dividing x by aspect lets it be compared with the orthographic half-height.
			size = Mathf.Max (size, Mathf.Abs (j.x) / m_Camera.aspect);
		}

		// Add the edge buffer to the size.
		size += m_ScreenEdgeBuffer;

		// Make sure the camera's size isn't below the minimum.
		size = Mathf.Max (size, m_MinSize);
		
		return size;
	}

	void Start() {
        // w is the full view width. At size 6.5 and aspect 1.5, w is 19.5 and the threshold is
        // 11.835. A door-to-ball x gap past that moves the view to a corner camera.
        float w = m_Camera.orthographicSize * m_Camera.aspect * 2;
        var disDiff = door.transform.position.x - ball.transform.position.x;
        var distance = w - 3.665f - 4;
        if (disDiff > distance) {
			rightConnorCam.enabled = false;
			leftConnorCam.enabled = true;
			m_Camera.enabled = false;
		}else if(disDiff < -distance) {
			rightConnorCam.enabled = true;
			leftConnorCam.enabled = false;
			m_Camera.enabled = false;
		}else{
			m_Camera.enabled = true;
			rightConnorCam.enabled = false;
			leftConnorCam.enabled = false;
			SetStartPositionAndSize();
		}
    }


    /// <summary>
    /// Corner cameras win when enabled. BuffEffectHint faces whichever one this returns.
    /// </summary>
    public Camera enableCam {
		get {
			if(rightConnorCam.enabled) {
				return rightConnorCam;
			}else if(leftConnorCam.enabled) {
				return leftConnorCam;
			}else{
				return m_Camera;
			}
		}
	}

	void Update() {
        // The camera stops following after a loss.
        if (!GameSession.instance.isLose) {
            restrainX();
        }
    }

    /// <summary>
    /// Shifts x so the ball sits doorToLineDis (2) inside the half-width edge. If the ball is
    /// already inside, the camera centres on x 0.
    /// </summary>
    public void SetStartPositionAndSize() {
        float width = (m_Camera.orthographicSize * m_Camera.aspect);
        if (transform.position.x - ball.transform.position.x > width - doorToLineDis) {
            transform.position = transform.position - new Vector3(transform.position.x - ball.transform.position.x - (width - doorToLineDis), 0f, 0f);
        }else if(transform.position.x - ball.transform.position.x < -(width - doorToLineDis)){
            transform.position = transform.position - new Vector3(transform.position.x - ball.transform.position.x + (width - doorToLineDis), 0f, 0f);
        }else {
            transform.position = new Vector3(0f, transform.position.y, transform.position.z);
        }
    }

    /// <summary>
    /// Pulls the camera once the ball's local x comes within 2 of either edge. Lerp by deltaTime
    /// only moves part way each frame, so the camera trails the ball.
    /// </summary>
    private void restrainX() {
		var width = m_Camera.orthographicSize * m_Camera.aspect;
		var ballPos = this.transform.InverseTransformPoint(ball.transform.position);
		var newPos = this.transform.position;
        float buffer = 2.0f;

		if (ballPos.x < -width + buffer) {
			newPos.x -= -width + buffer - ballPos.x;
        } else if (ballPos.x > width - buffer) {
            newPos.x += ballPos.x - width + buffer;
		}

		this.transform.position = Vector3.Lerp (this.transform.position, newPos, Time.deltaTime * 1.0f);
    }
}
