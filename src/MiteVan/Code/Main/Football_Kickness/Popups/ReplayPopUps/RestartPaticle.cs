/*
 * Resets this object's particle system to its start and plays it, but only the first time the
 * object is enabled.
 */
using UnityEngine;

public class RestartPaticle : MonoBehaviour
{
	private bool _enabled;

	private void OnEnable()
	{
		if (this._enabled)
		{
			return;
		}
		base.GetComponent<ParticleSystem>().Simulate(0f, true, true);
		base.GetComponent<ParticleSystem>().Play();
		this._enabled = true;
	}

	private void OnDisable()
	{
	}
}
