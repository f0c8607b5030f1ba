using DG.Tweening;

//the view fades in
public partial class RenderAppearEffect
{
	void appear ()
	{
		_canvasGroup.DOFade (1, 0.3f);
	}
}
