using DG.Tweening;
using TMPro;
using UnityEngine;

// A short message in a colour that fades out by itself.
public class GameHint : MonoBehaviour
{
	public static GameHint create(string msg, Color color)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/GameHint");
		GameHint hint = GameObject.Instantiate(prefab).GetComponent<GameHint>();
		TextMeshProUGUI txt = hint.GetComponentInChildren<TextMeshProUGUI>();
		txt.text = msg;
		txt.color = color;
		return hint;
	}

	void Start()
	{
		GetComponent<CanvasGroup>().DOFade(0, 0.5f).SetDelay(1.5f).OnComplete(() => Destroy(gameObject));
	}
}
