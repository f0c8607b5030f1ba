using UnityEngine;
using UnityEngine.UI;

//the camera that draws the screen's canvases (BaseCanvas hands it to them); it tells whether the finger is on one of the
//screen's controls rather than on the pitch behind them
public class UICamera : MonoBehaviour
{
    public static UICamera Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    //an active, interactable control (button, slider) whose rectangle on the screen holds the pointer
    public bool isHitUI
    {
        get
        {
            Vector3 pos = Input.mousePosition;
            foreach (Selectable s in FindObjectsOfType<Selectable>())
            {
                RectTransform rt = s.transform as RectTransform;
                if (rt == null || !s.interactable)
                    continue;
                Canvas c = rt.GetComponentInParent<Canvas>();
                Camera cam = (c == null || c.rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay) ? null : c.rootCanvas.worldCamera;
                if (RectTransformUtility.RectangleContainsScreenPoint(rt, pos, cam))
                    return true;
            }
            return false;
        }
    }
}
