/*
 * Keeps a cheer overlay invisible until a win, except in academy mode where it stays idle. On a
 * win it restarts the "cheer" animation, reveals the overlay one frame later, and shakes it half a
 * second after that.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CheerWhenGoal : MonoBehaviour
{
	void Awake()
	{ 
		GetComponent<CanvasGroup> ().alpha = 0;
	}

	// Use this for initialization
	void Start () {
		if (GameSession.mode == GameMode.ACADEMY) {
			enabled = false;
			return;
		}

		StartCoroutine (check ());
	}

	IEnumerator check()
	{
		while (true)
		{
			if (GameSession.instance.isWin)
			{
				GetComponent<Animator> ().Play ("cheer", -1, 0);
				yield return null;

				GetComponent<CanvasGroup> ().alpha = 1;
				yield return new WaitForSeconds (0.5f);
				shake ();
				break;
			}

			yield return null;
		}
	}

	void shake()
	{
		transform.DOShakePosition (3.8f, 10, 20, 90, false);
	}
}
