using UnityEngine;

/// <summary>
/// Scene component whose Start runs once, before the first frame.
/// </summary>
public class DynamicShadowLight : MonoBehaviour 
{	
	// Use this for initialization
	void Start () 
	{
	}
}
