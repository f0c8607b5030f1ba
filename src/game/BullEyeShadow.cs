/*
 * Draws a fake shadow for a target when dynamic shadows are off. It spawns shadowPrefab, and each
 * LateUpdate places it just above the ground, 0.3 back in z, at 0.8 of the parent's x scale.
 * Enable, disable and destroy are passed on to the shadow.
 */
using UnityEngine;

public class BullEyeShadow : MonoBehaviour {
	public GameObject shadowPrefab;
	GameObject _shadow;
	Material _shadowMat;
	Plane _plane;
	
	Ray _ray = new Ray();
	float offsetZ = -0.3f;

    public bool shadowEnable {
        set {
            if (_shadow != null) _shadow.SetActive(value);
        }
    }

    // Use this for initialization
	void Start () {
		if (GameConfig.useDynamicShadow) {
			Destroy (this);
			return;
		}

		_shadow = GameObject.Instantiate(shadowPrefab) as GameObject;
		_plane = new Plane (Vector3.up, Vector3.zero);
		// Placing the shadow at once keeps it from sitting at the prefab's origin until the next
		// LateUpdate.
		LateUpdate ();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		_shadow.transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z + offsetZ);
		_shadow.transform.localScale = new Vector3(transform.parent.localScale.x * 0.8f, 1, 1);
	}

    void OnEnable() {
        if (_shadow != null) {
            _shadow.SetActive(true);
        }
    }

    void OnDisable() {
        if (_shadow != null) {
            _shadow.SetActive(false);
        }
    }

	void OnDestroy() {
		if (_shadow != null) GameObject.Destroy(_shadow);
		_shadow = null;
	}
}
