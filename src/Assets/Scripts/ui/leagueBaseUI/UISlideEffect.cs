using DG.Tweening;
using UnityEngine;

// Slides the panel in from showEffect's side when it starts; hide slides it back out (to dir's side), destroying the view if asked.
public class UISlideEffect : MonoBehaviour
{
	public SlideDirection showEffect = SlideDirection.rightToLeft;
	public float duration = 0.5f;
	public Ease hideEase = Ease.InBack;

	private Vector3 _orgPos;
	private Tweener _tween;

	void Awake()
	{
		_orgPos = transform.localPosition;
	}

	void Start()
	{
		transform.localPosition = _orgPos + offset(showEffect);
		_tween = transform.DOLocalMove(_orgPos, duration);
	}

	public void hide(bool destroyView = false)
	{
		hide(showEffect, destroyView);
	}

	public void hide(SlideDirection dir, bool destroyView = false)
	{
		if (_tween != null)
		{
			_tween.Kill();
		}
		_tween = transform.DOLocalMove(_orgPos + offset(dir), duration).SetEase(hideEase);
		if (destroyView)
		{
			_tween.OnComplete(() => Destroy(transform.root.gameObject));
		}
	}

	private Vector3 offset(SlideDirection dir)
	{
		switch (dir)
		{
			case SlideDirection.leftToRight:
				return new Vector3(-Screen.width, 0, 0);
			case SlideDirection.rightToLeft:
				return new Vector3(Screen.width, 0, 0);
			default:
				return new Vector3(0, -Screen.height, 0);
		}
	}
}
