/*
 * Shows a marker that hovers 3 units above a target object and turns horizontally toward the
 * active camera. create instantiates it from the prefabs/PassBallTarget resource and sets the
 * target before Start runs. The marker pops in with a bounce and, once the game session ends,
 * shrinks and destroys itself.
 */
using UnityEngine;

using DG.Tweening;


public class PassBallTarget : MonoBehaviour {

    public Transform targetTrans;

    public static PassBallTarget create(GameObject target) {
        GameObject prefab = Resources.Load<GameObject>("prefabs/PassBallTarget");
        GameObject go = GameObject.Instantiate(prefab) as GameObject; ;

        PassBallTarget pbt = go.GetComponent<PassBallTarget>();
        pbt.targetTrans = target.transform;

        return pbt;
    }

    private Transform _myTrans;

    private bool _end;

    void Start() {

        _myTrans = this.transform;

        // Calling Update once places and turns the marker before its first rendered frame.
        this.Update();

        this.transform.localScale = Vector3.one * 0.02f;
        this.transform.DOScale(1f, 1).SetEase(Ease.OutBounce);
    }


    void Update() {

        _myTrans.position = targetTrans.position + Vector3.up * 3;

        Vector3 dv = InitScene.instance.enableCam.transform.position - _myTrans.position;
        // Zeroing y keeps the marker upright, turning it only around the vertical axis.
        dv.y = 0;
        _myTrans.forward = dv.normalized;

        // _end lets the shrink tween start only once; without it, each later frame would start
        // another tween.
        if (!_end && GameSession.instance.isEnd) {
            _end = true;
            this.transform.DOScale(0.01f, 0.5f).SetEase(Ease.InBounce).OnComplete(() => {

                Destroy(gameObject);
            });
        }
    }

    void bce() {
        Destroy(this.gameObject);
    }

}
