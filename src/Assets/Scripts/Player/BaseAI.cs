/*
 * Base for the swappable player behaviours: Awake caches the scene ball, the goal and the
 * SimpleAni on the child "body", setAI replaces the current behaviour, and delayTo runs a callback
 * once enough shot-live time has passed.
 */
using System.Collections;
using UnityEngine;

public class BaseAI : MonoBehaviour
{
	protected SimpleAni _ani;
	protected GameObject _ball;
	protected GameObject _door;
	public T setAI<T>() where T : MonoBehaviour
	{
		// Destroy takes effect at frame end, so the new component is still returned, and
		// coroutines started from delayTo stop along with this one.
		Destroy(this);
		return gameObject.AddComponent<T>();
	}
	
	protected virtual void Awake()
	{
		_ball = KickSceneObjects.ball;
		_door = KickSceneObjects.door;
		Transform ani = transform.Find("body");
		_ani = ani.GetComponent<SimpleAni>();
	}

	public void delayTo(System.Action onComplete, float time)
	{
		StartCoroutine(delayTick(onComplete,time));
	}

	private IEnumerator delayTick(System.Action onComplete, float time)
	{
		float passedTime = 0;
		while (true)
		{
			if (GameSession.instance.shooted)
				passedTime += Time.deltaTime;
			if (passedTime >= time)
			{
				if (onComplete!=null)
					onComplete();
				
				yield break;
			}
			yield return null;
		}
	}
}
