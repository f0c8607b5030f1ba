using DG.Tweening;
using UnityEngine;

//the ring under the team-mate to pass to: it grows in, and shrinks away once the ball is played
public partial class GetPassRange
{
	void show ()
	{
		transform.localScale = Vector3.one * 0.01f;
		transform.DOScale (1, 0.5f).SetEase (Ease.OutBack);
	}

	void hide ()
	{
		if (_hiding) {
			return;
		}
		_hiding = true;
		transform.DOScale (0.01f, 0.3f).OnComplete (() => GameObject.Destroy (gameObject));
	}
}
