/*
 * Sets its CanvasGroup alpha to 1 while EventUtil.haveEvent holds and to 0 otherwise, rechecking
 * every two seconds from Start.
 */
using System.Collections;
using UnityEngine;

public class ShowWhenHaveEvent : MonoBehaviour
{
    void Start()
    {   
        StartCoroutine(tick());
    }

    IEnumerator tick()
    {
        while (true)
        {   
            bool haveEvent = EventUtil.haveEvent;
            GetComponent<CanvasGroup>().alpha = haveEvent ? 1 : 0;
            yield return new WaitForSeconds(2);
        }
    }
}
