using UnityEngine;

//"offside": shown a moment when a team-mate in an offside position gets the ball
public class OffsideHint : MonoBehaviour
{
	public static OffsideHint create ()
	{
		GameObject prefab = Resources.Load<GameObject> ("ui/OffsideHint");
		return GameObject.Instantiate (prefab).GetComponent<OffsideHint> ();
	}

	void Start ()
	{
		Destroy (gameObject, 2);
	}
}
