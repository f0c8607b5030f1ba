/*
 * In challenge mode, shows five dots colored from GameSession.challengeResult: win or lose color,
 * or white for kicks not yet played. A highlight effect and frame are moved to the dot for the
 * current kick. A coroutine waits for the session end, recolors the dots and fades the effect to
 * the result color. In other modes the object hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeProgress : MonoBehaviour
{
	public Color winColor;
	public Color loseColor;

	List<GameObject> dots = new List<GameObject>();
	GameObject effect;

	// Use this for initialization
	void Start () {
		if (GameSession.mode != GameMode.CHALLENGE)
		{
			gameObject.SetActive(false);
			return;
		}

		for (int i = 1; i <= 5; i++)
		{
			dots.Add(transform.Find("dot" + i ).gameObject);
		}

		effect = transform.Find("DotEffect").gameObject;
		effect.SetActive(false);
		// The index equals the number of results, so 2 results put the effect on dot 3. With all
		// five results present, it keeps its prefab position.
		if (GameSession.challengeResult.Count < dots.Count)
		{
			effect.transform.localPosition = dots[GameSession.challengeResult.Count].transform.localPosition;
		}

		transform.Find("frameEffect").localPosition = effect.transform.localPosition;
		
		refresh();

		StartCoroutine(checkEnd());

		transform.Find("levelTxt").GetComponent<Text>().text = GameSession.level.ToString();
	}

	void refresh()
	{
		int dotCount = dots.Count;
		int resultCount = GameSession.challengeResult.Count;

		for (int i = 0; i < dotCount; i++)
		{
			if (i >= resultCount)
			{
				dots[i].GetComponent<Image>().color = Color.white;
			}
			else
			{
				dots[i].GetComponent<Image>().color = GameSession.challengeResult[i] ? winColor : loseColor;
			}
		}
	}

	IEnumerator checkEnd()
	{
		while (true)
		{
			if (GameSession.instance.isEnd)
			{
				refresh();
				effect.SetActive(true);
				Color color = GameSession.instance.isWin ? winColor : loseColor;
				effect.GetComponent<Image>().DOColor(color, 0.8f);

				transform.Find("frameEffect").gameObject.SetActive(false);

				break;
			}
			yield return null;
		}
	}
}
