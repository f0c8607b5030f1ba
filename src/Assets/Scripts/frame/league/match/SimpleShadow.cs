/*
 * Draws a blob shadow under the object when dynamic shadows are off. It places a separate shadow
 * object on the horizontal plane y = 0 directly beneath it every LateUpdate. Dot mode shrinks and
 * fades the blob with height. Capsule mode stretches and turns it to follow the object's tilt. The
 * shadow object lives outside this object, so enable, disable and destroy are passed on to it by
 * hand.
 */
using UnityEngine;

public class SimpleShadow : MonoBehaviour
{
	public GameObject shadowPrefab;
	private GameObject _shadow;
	private Material _shadowMat;

	public float maxHeight = 20f;

	private Plane _plane;
	private Ray _ray = new Ray();

	public bool isCapsule;
	private float _tall;

	public bool needUpdateRotation = false;

	void Start()
	{
		// With dynamic shadows on, the component removes itself before the shadow is created;
		// OnDestroy then finds _shadow null.
		if (GameConfig.useDynamicShadow) {
			Destroy (this);
			return;
		}
		_shadow = GameObject.Instantiate(shadowPrefab) as GameObject;
		_shadowMat = _shadow.GetComponentInChildren<MeshRenderer>().material;
		_plane = new Plane(Vector3.up, Vector3.zero);

		_tall = 1.45f;
		// Positions the shadow at once so it does not show at the prefab's own spot for the first
		// frame.
		LateUpdate();
	}

	void LateUpdate()
	{
		if (isCapsule) {
			setCapsuleShadow();
		} else {
			setDotShadow ();
		}
	}

	void OnEnable()
	{
		// OnEnable runs before Start, so on first enable the shadow does not exist yet; hence the
		// null check.
		if (_shadow != null) {
			_shadow.SetActive(true);
		}
	}

	void OnDisable()
	{
		if (_shadow != null) {
			_shadow.SetActive(false);
		}
	}

	public bool shadowEnable
	{
		set {
			if (_shadow != null) {
				_shadow.SetActive (value);
			}
		}
	}

	private void setDotShadow()
	{
		_ray.origin = transform.position;
		_ray.direction = Vector3.down;
		float dis;
		// Casts straight down onto the ground plane; dis is the distance to the hit point.
		_plane.Raycast(_ray, out dis);

		Vector3 pos = _ray.GetPoint(dis);
		// Lifted 0.01 so the blob sits just above the plane rather than exactly on it.
		_shadow.transform.position = pos + new Vector3(0, 0.01f, 0);

		float high = Mathf.Abs(_shadow.transform.position.y - transform.position.y);
		// Example with maxHeight 20 and object at y 10.01: high is 10, percent 0.5, so scale and
		// alpha are both 0.75. On the ground percent is 1, giving scale 1 and alpha 1.
		float percent = (maxHeight - high) / maxHeight;
		if (percent > 1) {
			percent = 1;
		}

		_shadow.transform.localScale = (percent * 0.50f + 0.5f ) * Vector3.one;
		_shadowMat.color = new Color(1, 1, 1, percent * 0.50f + 0.5f);

		if (needUpdateRotation) {
			Vector3 t0 = this.transform.rotation.eulerAngles;
			Vector3 t1 = this._shadow.transform.localRotation.eulerAngles;
			t1.y = t0.y;
			this._shadow.transform.localRotation = Quaternion.Euler(t1);
			// Scale was reassigned above this frame, so this multiply does not compound across
			// frames.
			this._shadow.transform.localScale *= this.transform.localScale.x;
		}
	}

	private void setCapsuleShadow()
	{
		_ray.origin = transform.position;
		_ray.direction = Vector3.down;
		float dis;
		_plane.Raycast(_ray, out dis);

		Vector3 pos = _ray.GetPoint(dis);
		_shadow.transform.position = pos + new Vector3(0, 0.01f, 0);

		// Horizontal part of the object's up axis: zero when upright, length 1 when lying flat.
		Vector3 p = Vector3.ProjectOnPlane(transform.up, _plane.normal);
		_shadow.transform.position += p;

		// Upright gives x scale 1.2; lying flat gives 2.4.
		_shadow.transform.localScale = new Vector3((1 + p.magnitude) * 1.2f, 1, 1);

		// Skipped when the tilt is under about 0.1, where the direction is too short to aim by.
		// The extra 90-degree yaw lays the stretched x axis along p.
		if (p.sqrMagnitude > 0.01f) _shadow.transform.rotation = Quaternion.LookRotation(p) * Quaternion.Euler(new Vector3(0, 90, 0));
	}

	void OnDestroy()
	{
		if (_shadow != null) {
			Destroy (_shadow);
		}
		_shadow = null;
	}
}
