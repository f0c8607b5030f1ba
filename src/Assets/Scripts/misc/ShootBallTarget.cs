/*
 * A marker that floats 3 units above a target, turns horizontally to face the active camera, and
 * pops in with a scale tween. When the session ends, it shrinks and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class ShootBallTarget : MonoBehaviour
{
    public Transform targetTrans;
    Transform _myTrans;
    bool _end;
    public static ShootBallTarget create(GameObject target)
    {
        GameObject prefab = Resources.Load<GameObject>("prefabs/ShootBallTarget");
        GameObject go = Instantiate(prefab);

        ShootBallTarget sbt = go.GetComponent<ShootBallTarget>();
        sbt.targetTrans = target.transform;
        return sbt;
    }
    // Use this for initialization
    void Start()
    {
        _myTrans = this.transform;
        // Calling Update here places and turns the marker before its first rendered frame.
        Update();
        transform.localScale = Vector3.one * 0.02f;
        transform.DOScale(1, 1).SetEase(Ease.OutBack);
    }

    // Update is called once per frame
    void Update()
    {
        _myTrans.position = targetTrans.position + Vector3.up * 3;
        // Flattening y keeps the marker upright while it faces the camera.
        Vector3 dir = -InitScene.instance.enableCam.transform.forward;
        dir.y = 0;
        _myTrans.forward = dir.normalized;
        if(_end == false && GameSession.instance.isEnd)
        {
            // _end keeps the shrink tween from being started again on later frames.
            _end = true;
            transform.DOScale(0.01f, 0.5f).SetEase(Ease.InBack).OnComplete(delegate
            {
                Destroy(gameObject);
            });
        }
    }
}
