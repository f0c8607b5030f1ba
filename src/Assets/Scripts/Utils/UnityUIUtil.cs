/*
 * The 0.01 margin keeps an exact 16:9 screen, such as 1920×1080, from counting as wide.
 */
using UnityEngine;

public static class UnityUIUtil
{
	// Wider than 16:9.
	public static bool IsWideScreen()
	{
		return (float)Screen.width / Screen.height > 16f / 9f + 0.01f;
	}
}
