using DG.Tweening;
using UnityEngine;

// Zooms the panel in when it starts; hide zooms it out and then destroys the view, unless told not to. spdRatio scales the speed.
public class UIZoomEffect : MonoBehaviour
{
	public float duration = 0.3f;
	public float spdRatio = 1f;

	private float _orgScale;
	private Tweener _tween;

	void Awake()
	{
		_orgScale = transform.localScale.x;
	}

	void Start()
	{
		transform.localScale = Vector3.one * 0.01f;
		_tween = transform.DOScale(_orgScale, duration / spdRatio).SetEase(Ease.OutBack);
	}

	public void hide(bool destroyView = true)
	{
		if (_tween != null)
		{
			_tween.Kill();
		}
		_tween = transform.DOScale(0.01f, duration / spdRatio).SetEase(Ease.InBack);
		if (destroyView)
		{
			_tween.OnComplete(() => Destroy(transform.root.gameObject));
		}
	}
}
