/*
 * Tutorial overlay for tuto levels 1–3 outside replays. It animates a finger dragging from a fixed
 * viewport point and feeds the same positions to a DragBallDirtection, calling reset, then
 * onStartDrag, then refreshView on each frame. The demo repeats every 5 seconds. The overlay is
 * destroyed when the player presses after the first 0.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragBallTuto : MonoBehaviour
{
    GameObject _finger;

    GameObject ball;

    float _startTime;
    DragBallDirtection _dragDirection;

    // Use this for initialization
    void Start()
    {
        var tuto = LevelManager.instance.getDataByLevel(GameSession.level).tuto;
        // Levels with tuto 0 or 4 and above, and replays, get no drag demo.
        if(tuto >= 4)
        {
            Destroy(gameObject);
            return;
        }
        if (tuto == 0 || GameSession.isReplay)
        {
            Destroy(gameObject);
            return;
        }
        _finger = transform.Find("TutoFinger").gameObject;
        ball = KickSceneObjects.ball;
        // The first tick fires after 0.2 s and then every 5 s. One demo lasts about 0.5 + 0.2 + 2
        // − 0.7 + 0.5 ≈ 2.5 s, so runs do not overlap.
        InvokeRepeating("tick", 0.2f, 5);
        _finger.GetComponent<TutoFinger>().playAni(0);

        _dragDirection = GameObject.Find("DragBallDirection").GetComponent<DragBallDirtection>();
        _startTime = Time.time;
    }

    private void Update()
    {
        // A press in the first 0.3 s does not remove the tutorial. Destroying the object also
        // stops its coroutines and repeating invoke.
        if (Input.GetMouseButton(0)&& Time.time-_startTime>0.3f)
        {
            Destroy(this.gameObject);
        }
    }

    void tick()
    {
        StartCoroutine(startTuto());
    }

    IEnumerator startTuto()
    {
        _dragDirection.reset();
        // This local hides the field, which Update keeps using. It is taken before the 0.7 s of
        // waits, so the lerp starts near t = 0.35 (0.7 / 2) and reaches the end about 1.3 s later.
        float _startTime = Time.time;
        Vector3 startPos = getDownPos(startDragPos);
        _finger.transform.position = startPos;
        _finger.GetComponent<TutoFinger>().playAni(1);
        yield return new WaitForSeconds(0.5f);
        _finger.GetComponent<TutoFinger>().playAni(2);
        yield return new WaitForSeconds(0.2f);

        // For tuto 2, dragDir (-0.15,0,-1) times 7 puts the end 1.05 units left and 7 units back.
        // The direction is not normalized, so the path is slightly longer than 7.
        Vector3 endPos = startPos + dragDir * dragDis;
        _dragDirection.onStartDrag(startPos,false);
        while (Time.time - _startTime < 2)
        {
            float t = (Time.time-_startTime)/2;
            _finger.transform.position = Vector3.Lerp(startPos, endPos, t);
            var newPos = _finger.transform.position;
            _dragDirection.refreshView(newPos);
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        _finger.GetComponent<TutoFinger>().playAni(0);
    }

    /// <summary>
    /// Both branches return the horizontal centre at 35% of the viewport height.
    /// </summary>
    Vector3 startDragPos
    {
        get
        {
            var tuto = LevelManager.instance.getDataByLevel(GameSession.level).tuto;
            if (tuto == 3)
            {
                return new Vector3(0.5f, 0.35f, 0);
            }
            return new Vector3(0.5f, 0.35f, 0);
        }
    }

    Vector3 dragDir
    {
        get
        {
            var tuto = LevelManager.instance.getDataByLevel(GameSession.level).tuto;
            if (tuto == 1)
            {
                return Vector3.back;
            }
            if (tuto == 2)
            {
                return Vector3.back + Vector3.left * 0.15f;
            }
            return Vector3.back;
        }
    }

    float dragDis
    {
        get
        {
            var tuto = LevelManager.instance.getDataByLevel(GameSession.level).tuto;
            if (tuto == 1)
            {
                return 5f;
            }
            if (tuto == 2)
            {
                return 7f;
            }
            if (tuto == 3)
            {
                return 4.5f;
            }
            // Values outside 1–3 fall through to 6, though Start has already removed the overlay
            // for those levels.
            return 6f;
        }
    }

    Vector3 getDownPos(Vector3 viewPort)
    {
        Ray ray = InitScene.instance.enableCam.GetComponent<Camera>().ViewportPointToRay(viewPort);
        Vector3 result;
        RaycastHit hit;
        Physics.Raycast(ray, out hit, float.MaxValue, 1 << LayerMask.NameToLayer("ground"));

        result = hit.point;
        // The point is flattened to ball height, matching how the real drag input is measured.
        result.y = ball.transform.position.y;
        return result;
    }
}
