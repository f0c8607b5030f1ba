/*
 * Drives a six-segment energy display: setting energy colors child Images with an index below the
 * value as lit and the others as dark.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Energybar : MonoBehaviour
{
	private Color enableColor = new Color (1, 0.3529412f, 0.3529412f, 1);
	private Color disableColor = new Color (0.2862745f, 0, 0);

	private bool isFirstTime = true;
	// Use this for initialization
	void Start ()
	{

	}

	public int energy {
		set {
			for (int i = 0; i < 6; i++) {
				Image img = transform.GetChild (i).GetComponent<Image> ();
				if (i < value) {
					// show and hide run only when a segment's color actually changes, and never on
					// the first assignment.
					if (img.color != enableColor && !isFirstTime) {
						show (img.transform.GetChild (0));
					}
					img.color = enableColor;
				} else {
					if (img.color != disableColor && !isFirstTime) {
						hide (img.transform.GetChild (0));
					}
					img.color = disableColor;
				}
			}
			isFirstTime = false;
		}
	}		
}
