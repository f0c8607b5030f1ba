using UnityEngine;

public class SwithReplayCamHint : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Once any click has stored this key, the hint stays hidden in every later session.
        if(PlayerPrefs.HasKey("SwithReplayCamHint"))
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Any left click, anywhere on screen, dismisses the hint for good.
            PlayerPrefs.SetInt("SwithReplayCamHint", 1);
            gameObject.SetActive(false);
        }
    }
}
