/*
 * Turns the ADManager banner on when this object starts and off when it is destroyed, whenever an
 * ADManager exists.
 */
using UnityEngine;

public class ShowBanner : MonoBehaviour 
{
    void Start()
    {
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
