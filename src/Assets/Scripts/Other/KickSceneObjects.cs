using UnityEngine;

//the kick scene's ball, goal and keeper (null on a level without a keeper), as InitScene finds them
public class KickSceneObjects
{
	public static GameObject ball;
	public static GameObject door;
	public static GameObject keeper;
}
