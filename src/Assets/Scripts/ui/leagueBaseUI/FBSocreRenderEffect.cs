using DG.Tweening;
using UnityEngine;

// A row that fades in after the rows above it, and fades out on hide.
public class FBSocreRenderEffect : MonoBehaviour
{
	public float duration = 0.3f;
	private Tweener _tween;

	void Awake()
	{
		group().alpha = 0;
	}

	protected virtual void Start()
	{
		Invoke("show", 0.05f * transform.GetSiblingIndex());
	}

	private void show()
	{
		_tween = group().DOFade(1, duration).OnComplete(onShown);
	}

	protected virtual void onShown()
	{
	}

	public virtual void hide()
	{
		CancelInvoke("show");
		if (_tween != null)
		{
			_tween.Kill();
		}
		_tween = group().DOFade(0, duration);
	}

	private CanvasGroup group()
	{
		CanvasGroup g = GetComponent<CanvasGroup>();
		return g != null ? g : gameObject.AddComponent<CanvasGroup>();
	}
}
