using DG.Tweening;
using UnityEngine;

//the result's rows come in one after another, each with its sound; the totals count up after the last one
public partial class MyMatchResultView
{
    void playRenderEffect(Transform render) {
        float delay = renderIndex * 0.3f;
        CanvasGroup cg = render.GetComponent<CanvasGroup>();
        cg.alpha = 0;
        cg.DOFade(1, 0.3f).SetDelay(delay).OnStart(playSoundForRenderEffect);
        renderIndex++;
    }
}
