using DG.Tweening;
using UnityEngine;

//the bar's other half: a point of energy that comes back pops in, one that is spent shrinks away
public partial class Energybar
{
	void show (Transform effect)
	{
		effect.gameObject.SetActive (true);
		effect.localScale = Vector3.zero;
		effect.DOScale (1, 0.4f).SetEase (Ease.OutBack);
	}

	void hide (Transform effect)
	{
		effect.DOScale (0, 0.3f).SetEase (Ease.InBack);
	}
}
