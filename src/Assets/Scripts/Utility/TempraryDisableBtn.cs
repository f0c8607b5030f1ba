/*
 * Makes this object's Button non-interactive for 3 seconds after start, then re-enables it and
 * removes this component. If there is no Button, it only removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempraryDisableBtn : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (GetComponent<Button>()==null)
        {
            Destroy(this);
            return;
        }

        GetComponent<Button>().interactable = false;
        Invoke("reset", 3);
	}

    void reset()
    {
        GetComponent<Button>().interactable = true;
        Destroy(this);
    }
}
