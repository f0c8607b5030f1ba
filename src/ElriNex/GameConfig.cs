using UnityEngine;

public class GameConfig
{
	public static bool IS_DEBUG = false;
}
