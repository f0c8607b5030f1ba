/*
 * Clears the ad manager's banner visibility flag when this object is destroyed.
 */
using UnityEngine;

public class ShowBannerHere : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {

	}
    private void OnDestroy()
    {
        if (ADManager.instance != null)
            ADManager.instance.bannerVisible = false;
    }
}
