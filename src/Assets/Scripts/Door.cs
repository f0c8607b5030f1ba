using UnityEngine;

public class Door : MonoBehaviour 
{
    /// <summary>
    /// Opening size in world units: 7.33 wide by 3 high.
    /// </summary>
    public const float doorW = 7.33f;
    public const float doorH = 3f;
	// Use this for initialization
	void Start () 
    {
		
	}
}
