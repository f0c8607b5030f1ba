/*
 * Spins the object about Z by spd degrees every frame and fades its Image in over one second each
 * time it is enabled.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRotateZ : MonoBehaviour
{
    public float spd = -0.05f;

    private IEnumerator Fade()
    {
        GetComponent<Image>().DOFade(0, 0f);
        yield return new WaitForSeconds(.1f);
        GetComponent<Image>().DOFade(1f, 1f);
    }
    private void OnEnable()
    {
        resetAlpha();
    }
    public void resetAlpha()
    {
        StartCoroutine(Fade());
    }
    void Update()
    {
        transform.rotation *= Quaternion.Euler(0, 0, spd);
    }
}
