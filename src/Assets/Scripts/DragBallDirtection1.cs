/*
 * Turns a mouse drag on the ground into a shot direction and power for GameSession. Pressing
 * records a ground point. Each frame of the drag computes a pull-back vector opposite the drag and
 * capped at maxDragDis, draws it as a line plus an arrow, and writes shootDir and powerPercent.
 * Releasing with non-zero power sets _isDone, which locks input. Once GameSession reports the
 * shot, the visuals are hidden and the flags cleared. While no shot has happened, a range ring
 * follows the ball.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class DragBallDirtection1 : MonoBehaviour
{
    public GameObject ballRangePrefab;
    GameObject ballRange;
    public GameObject arrow;
    public GameObject touchBallPanel;
    float powerPercent;

    /// <summary>
    /// Start overwrites this with 3, and it only sizes the range ring. maxDragDis caps the drag
    /// length and is the divisor for powerPercent.
    /// </summary>
    private float startDragDis = 2f;
    private float maxDragDis = 7f;

    bool _isDragingBall;
    private Vector3 _downPos;
    bool _isDone;
    private Vector3 shootDir = new Vector3();
    // Use this for initialization

    void Start ()
    {

        startDragDis = 3;
        var prefab = Resources.Load<GameObject>("dragRange/BallDragRange");
        ballRange = Instantiate(prefab);
    }

    Vector3 getDownPos()
    {
        Ray ray = getCam().ScreenPointToRay(Input.mousePosition);
        Vector3 result;
        RaycastHit hit;
        // Only the "ground" layer is hit. On a miss, hit keeps its default value and the point is
        // the origin.
        Physics.Raycast(ray, out hit, float.MaxValue, 1 << LayerMask.NameToLayer("ground"));

        result = hit.point;
        // The point is flattened to ball height so that distances are measured horizontally.
        result.y = transform.position.y;
        return result;
    }

    public Camera getCam()
    {
        return InitScene.instance.enableCam.GetComponent<Camera>();
    }

    void Update()
    {
        if (!GameSession.instance.shooted && !_isDone)
        {
            ballRange.SetActive(true);
            var pos = transform.position;
            pos.y = 0.1f;
            ballRange.transform.position = pos;
            // The ring is scaled by 3 × 2 = 6 on every axis.
            ballRange.transform.localScale = startDragDis * Vector3.one * 2 ;
        }
        else
        {
            ballRange.SetActive(false);
        }

        // After a committed drag leads to a shot, this clears the visuals and flags so a later
        // shot can be aimed again.
        if (_isDone && GameSession.instance.shooted)
        {
            arrow.SetActive(false);
            ballRange.SetActive(false);
            GetComponent<LineRenderer>().enabled = false;
            _isDone = false;
            _isDragingBall = false;
        }

        if (_isDone||GameSession.instance.shooted)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            _downPos = getDownPos();
            _isDragingBall = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // A press with no movement leaves powerPercent at 0, so the release is ignored and
            // nothing is committed.
            if (powerPercent != 0 && _isDragingBall)
            {
                GameSession.instance.shootDir = shootDir;
                GameSession.instance.powerPercent = powerPercent;
                if(touchBallPanel!=null) touchBallPanel.SetActive(true);
                
                _isDone = true;
            }

            _isDragingBall = false;
        }

        if (_isDragingBall)
        {

            // Power is recomputed from zero on every drag frame.
            powerPercent = 0;
            var ray = getCam().ScreenPointToRay(Input.mousePosition);
            Vector3 result;
            RaycastHit hit;
            Physics.Raycast(ray, out hit, float.MaxValue, 1 << LayerMask.NameToLayer("ground"));
            result = hit.point;
            result.y = transform.position.y;

            var shootFrom = _downPos;
            float shootPower = Vector3.Distance(shootFrom, result);
            shootPower = Mathf.Min(maxDragDis, shootPower);
            var shootDir = result - shootFrom;
            shootDir = shootDir.normalized;
            // Worked example: press at (0,0,0) and cursor at (0,0,-10) give a distance of 10,
            // capped to 7. The direction (0,0,-1) is flipped to (0,0,1), so result becomes (0,0,7)
            // and powerPercent is 1. Dragging backward aims forward.
            shootDir = shootDir * -1;
            result = shootFrom + shootDir * shootPower;
            var heihgt = Vector3.up * 0.1f;


            // The line starts 0.5 units from the press point toward the tip, leaving a gap at its
            // base.
            var realShootFrom = shootFrom+(result - shootFrom).normalized*0.5f;
            // Subtracting this offset moves the drawn line from the press point to the ball, so
            // the line appears at the ball wherever the press happened.
            var offset = shootFrom - transform.position;

            GetComponent<LineRenderer>().enabled = true;
            GetComponent<LineRenderer>().SetPosition(0, realShootFrom + heihgt - offset);
            GetComponent<LineRenderer>().SetPosition(1, result + heihgt - offset);
            GetComponent<LineRenderer>().sortingOrder = 100;


            arrow.SetActive(true);

            arrow.GetComponent<LineRenderer>().SetPosition(0, result + heihgt - offset);
            // The arrow is a unit-length segment from the line's tip along the shot direction.
            arrow.GetComponent<LineRenderer>().SetPosition(1, result + heihgt - offset + shootDir);


            this.shootDir = shootDir;
            this.shootDir.y = 0;
            powerPercent = (shootPower / maxDragDis);
            // Live values are written during the drag, before release, so other scripts see the
            // current aim.
            if (powerPercent != 0)
            {
                GameSession.instance.shootDir = this.shootDir;
                GameSession.instance.powerPercent = powerPercent;
            }

        }


    }




}
