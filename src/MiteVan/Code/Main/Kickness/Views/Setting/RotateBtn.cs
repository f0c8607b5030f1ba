/*
 * Spins its button 180 degrees about Z over 0.35 s on each click, disabling the button until the
 * turn ends so clicks cannot stack. The target is worked out from the current rotation, so
 * successive clicks switch between two orientations. The click listener is added in Start and
 * removed in OnDestroy.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class RotateBtn : MonoBehaviour
{
    private void Start()
    {
        base.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(onClick));
    }

    private IEnumerator rotate()
    {
        base.GetComponent<UnityEngine.UI.Button>().enabled = false;
        Quaternion endValue = base.transform.localRotation * Quaternion.Euler(0f, 0f, 180f);
        base.transform.DOLocalRotate(endValue.eulerAngles, 0.35f, RotateMode.Fast);
        yield return new WaitForSeconds(0.351f);
        base.GetComponent<UnityEngine.UI.Button>().enabled = true;
        yield break;
    }

    public void onClick()
    {
        base.StartCoroutine(rotate());
    }

    private void OnDestroy()
    {
        if (base.GetComponent<UnityEngine.UI.Button>() != null)
        {
            base.GetComponent<UnityEngine.UI.Button>().onClick.RemoveListener(new UnityEngine.Events.UnityAction(onClick));
        }
    }
}
