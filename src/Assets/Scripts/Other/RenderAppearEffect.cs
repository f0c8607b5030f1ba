/*
 * Makes the object's CanvasGroup fully transparent on Start, then calls appear.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public partial class RenderAppearEffect : MonoBehaviour
{

	CanvasGroup _canvasGroup; 

    // Use this for initialization
    void Start()
    {
		_canvasGroup = GetComponent<CanvasGroup> ();
		_canvasGroup.alpha = 0;
		appear ();
    }

}
