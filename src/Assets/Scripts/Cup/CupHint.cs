/*
 * Keeps the hint animation playing until Cookie.cupHint becomes true, checking once at start and
 * then once per second, and then disables the Animator.
 */
using UnityEngine;
using System.Collections;

public class CupHint :MonoBehaviour
{




    void Start()
    {
        if (Cookie.cupHint)
        {
            GetComponent<Animator>().enabled = false;
        }
        else {

            StartCoroutine(tick());
        }
    }


    IEnumerator tick() {
        while (true) {

            yield return new WaitForSeconds(1);

            if (Cookie.cupHint) {
                GetComponent<Animator>().enabled = false;
                yield break;
            }
        }
    }
}
