/*
 * One shared instance writes each event to the Unity log as a single line. Null parts and a zero
 * num are left out of that line.
 */
using UnityEngine;

//analytics: the event is logged
public class AM
{
	public static AM instance = new AM();

	public void logEvent(string eventName, string value = null, string info = null, long num = 0L)
	{
		Debug.Log("analytics: " + eventName + (value != null ? " " + value : "") + (info != null ? " " + info : "") + (num != 0L ? " " + num : ""));
	}
}
