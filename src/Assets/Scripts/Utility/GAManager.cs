using UnityEngine;

//analytics: the event is logged
public class GAManager
{
	public static void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("analytics: " + category + " " + action + " " + label + " " + value);
	}
}
