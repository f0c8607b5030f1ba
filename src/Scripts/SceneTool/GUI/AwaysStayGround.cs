/*
 * Each frame after movement, pins this object to height 0.1 and turns off the parent's
 * SimpleShadow, which is turned back on when this component is disabled.
 */
using UnityEngine;

public class AwaysStayGround : MonoBehaviour
{
	private SimpleShadow _shadow;

	private void Start()
	{
		this._shadow = base.GetComponentInParent<SimpleShadow>();
	}

	private void LateUpdate()
	{
		Vector3 position = base.transform.position;
		position.y = 0.1f;
		base.transform.position = position;
		if (this._shadow != null)
		{
			this._shadow.enabled = false;
		}
	}

	private void OnDisable()
	{
		if (this._shadow != null)
		{
			this._shadow.enabled = true;
		}
	}
}
