/*
 * Both curves map 0 to 0 and 1 to 1. SineEaseOut rises fastest at the start, so 0.5 gives about
 * 0.707.
 */
using UnityEngine;

//easing curves over 0..1
public class Easings
{
	public static float Linear(float p)
	{
		return p;
	}

	public static float SineEaseOut(float p)
	{
		return Mathf.Sin(p * 90 * Mathf.Deg2Rad);
	}
}
