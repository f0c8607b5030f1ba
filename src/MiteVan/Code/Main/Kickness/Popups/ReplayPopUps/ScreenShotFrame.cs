/*
 * Loads the screenshot frame prefab from Resources, creates a new instance and returns its
 * component. The caller destroys the instance when done.
 */
using System;
using UnityEngine;

public class ScreenShotFrame : MonoBehaviour
{
	public static ScreenShotFrame create()
	{
		GameObject original = Resources.Load<GameObject>("ui/replay/ScreenShotFrame");
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
		ScreenShotFrame component = gameObject.GetComponent<ScreenShotFrame>();
		return component;
	}
}
