/*
 * Shows image tutorial 0 once, on league level 21, using a PlayerPrefs key as the seen flag;
 * replays hide it.
 */
using UnityEngine;

public class ImageTutoActivator : MonoBehaviour
{
	private string tuto0 = "imageTuto0";

	private void Start ()
	{
		if (GameSession.isReplay) {
			this.gameObject.SetActive (false);
			return;
		}
		if (GameSession.mode == GameMode.LEAGUE && GameSession.level == 21) {
			if (!PlayerPrefs.HasKey (this.tuto0)) {
				PlayerPrefs.SetInt (this.tuto0, 1);
				TutoImageView.create (0);
			}
		}
	}
}
