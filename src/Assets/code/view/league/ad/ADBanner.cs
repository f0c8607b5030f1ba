/*
 * Turns ADManager's bannerVisible on when this object starts unless Cookie.noAds is set, and off
 * when it is destroyed, whenever an ADManager instance exists.
 */
using UnityEngine;

public class ADBanner : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (Cookie.noAds) return;
        if (ADManager.instance != null)
        {
            ADManager.instance.bannerVisible = true;
        }
	}

    void OnDestroy()
    {
        if (ADManager.instance != null)
        {
            ADManager.instance.bannerVisible = false;
        }
    }
    
}
