/*
 * Animates a ScrollRect to its bottom. scroll restarts a coroutine that waits 0.1 s, eases
 * verticalNormalizedPosition from its current value to 0 over 0.3 s, and finally snaps it to
 * exactly 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class ScrollListToBottom : MonoBehaviour
{
    public ScrollRect scrollRect;

    private Coroutine _scrollCor;

    // Use this for initialization
    void Start()
    {
        if (scrollRect == null)
        {
            scrollRect = transform.GetComponentInChildren<ScrollRect>();
        }
    }

    public void scroll()
    {
        // Stopping the previous run keeps two animations from writing the position at once.
        if (_scrollCor != null)
        {
            StopCoroutine(_scrollCor);
        }

        _scrollCor = StartCoroutine(scrollToLast());
    }


    private IEnumerator scrollToLast()
    {
        yield return new WaitForSeconds(0.1f);
        float duration = 0.3f;
        float startTime = Time.time;
        float startPos = scrollRect.verticalNormalizedPosition;
        
        while(true)
        {
            yield return null;
            // t passes 1 after 0.3 s. Mathf.SmoothStep clamps t, so overshoot in the last frame
            // does no harm.
            float t = (Time.time - startTime) / duration;
            scrollRect.verticalNormalizedPosition = Mathf.SmoothStep(startPos, 0, t);
            if(t >= 1)
            {
                scrollRect.verticalNormalizedPosition = 0;
                break;
            }
        }
    }
}
