/*
 * Runs a configured callback when Escape is pressed, and plays the button click sound when it
 * does. The key press is ignored while the parent canvas is disabled or an Alert is showing. By
 * default it fires once and then switches itself off.
 */
using UnityEngine;
using UnityEngine.Events;

public class BackWhenClickESC : MonoBehaviour
{
    [SerializeField]
    public UnityEvent callBack;

    public bool disableWhenESC = true;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // An Escape press on a hidden canvas or under an open alert must not trigger this back
            // action.
            if (GetComponentInParent<Canvas>() != null && !GetComponentInParent<Canvas>().enabled) return;
            if (Alert.instance != null) return;
            if (callBack != null)
            {
                callBack.Invoke();
                SoundManager.playSound(SoundManager.instance.btnClickSound);
            }
            // Clearing the callback and disabling the component makes it a one-shot until
            // something re-enables it and assigns a callback again.
            if (disableWhenESC)
            {
                callBack = null;
                this.enabled = false;
            }
        }
    }
}
