/*
 * Runs a side camera: init stores the camera's starting zoom and rotation, moves it to a random
 * spot on pass-or-dribble levels, then derives the play area's x and z bounds from what the camera
 * sees, slanted by a fixed 20° angle. getMinX and getMaxX shift those x bounds for a given depth.
 * putBall places the ball on the level's spot. After a league win, Update glides, zooms and tilts
 * toward the teammate holding the ball.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Object = System.Object;

public class SideCam : ACam
{
    public bool isLeftCam = true;

    private Camera _cam;
    private float _totalX;
    
    private Quaternion _orgQuaternion;
    private float _orgOrthographicSize;

    /// <summary>
    /// Angle in degrees that slants the bounds; tan(20°) ≈ 0.364 and cos(20°) ≈ 0.940.
    /// </summary>
    private float _camRotateY = 20;

    Randomor randomor = null;
    private Vector3 _referPos;
    public override void init()
    {
        // The seeded random source has to exist before initPosForPassOrDribble draws from it.
        randomor = new Randomor(Randomor.randomSeed);
        _cam = GetComponent<Camera>();
        _orgOrthographicSize = _cam.orthographicSize;
        _orgQuaternion = _cam.transform.rotation;
        // Moving the camera comes before the viewport probes below, because those world points
        // depend on where the camera sits.
        if (levelData.isPassOrDribble)
        {
            initPosForPassOrDribble();
        }

        // World x width of the bottom viewport edge, stretched by 1/cos(20°); a 30-unit edge
        // becomes about 31.9.
        _totalX = getWorldPosByViewPort(_cam, new Vector3(1, 0, 0)).x - getWorldPosByViewPort(_cam, new Vector3(0, 0, 0)).x;
        _totalX /= Mathf.Cos(_camRotateY*Mathf.Deg2Rad);
        Vector3 minp = getWorldPosByViewPort(_cam, new Vector3(0, 0, 0));
        Vector3 maxp = getWorldPosByViewPort(_cam, new Vector3(1, 1, 0));
        initReferPos();
        Vector3 pos = _referPos;
        // The x range is centred on the reference x, with half the width on each side; z runs from
        // the bottom-left point's z up to the reference z.
        _minX = pos.x - _totalX/2;
        _maxZ = pos.z;
        _minZ = minp.z;
        _maxX = pos.x + _totalX/2;
        
        base.init();
    }

    private void initReferPos()
    {
        // Top-centre of the view in world space. If it lies past the door's z, it is pulled back
        // to the door's z and slid sideways by the excess depth times tan(20°). The left camera
        // slides it toward -x and the right camera toward +x; for example, 10 units past the door
        // moves x by about 3.64.
        var referPos = getWorldPosByViewPort(_cam, new Vector3(0.5f, 1, 0));
        if (referPos.z > door.transform.position.z)
        {
            var posZ = door.transform.position.z;
            var offset = (referPos.z - posZ)*Mathf.Tan(_camRotateY*Mathf.Deg2Rad);
            if (isLeftCam)
            {
                referPos.x -= offset;
            }
            else
            {
                referPos.x += offset;
            }

            referPos.z = posZ;
        }

        _referPos = referPos;
    }

    private void initPosForPassOrDribble()
    {
        var pos = transform.localPosition;
        // x is nudged by a random amount within ±maxX, where maxX is 34 less how far the viewport
        // edge on that side reaches, less 0.5. For example, a right edge at x = 20 gives ±13.5.
        var z = randomor.Range(-110, -150);
        pos.z = z;
        if (!isLeftCam)
        {
            float maxX = 34 - getWorldPosByViewPort(_cam, new Vector3(1, 0, 0)).x - 0.5f;
            float minX = -maxX;
            pos.x += randomor.Range(minX, maxX);
        }
        else
        {
            float maxX = 34 + getWorldPosByViewPort(_cam, new Vector3(0, 0, 0)).x - 0.5f;
            float minX = -maxX;
            pos.x += randomor.Range(minX, maxX);
        }
        transform.localPosition = pos;
    }
    private float _startTime = 0;
    void Update()
    {
        // _startTime is taken once, on the first frame the session is won. Pass and dribble levels
        // keep resetting it and return early, so for them the follow below never runs.
        if (GameSession.instance.isWin && _startTime == 0)
        {
            _startTime = Time.time; 
        }

        if (levelData.isPass || levelData.isDribble)
        {
            _startTime = Time.time;
            return;
        }

        if (Time.time- _startTime<0.5f)
        {
            return;
        }
        if (GameSession.mode == GameMode.LEAGUE)
            if (_cam != null && _cam.enabled)
                if (GameSession.instance.isWin && GameSession.instance.HoldingBallTeamMate != null)
                {
                    // Subtracting the camera-to-view-centre offset from the teammate's position
                    // gives the camera spot that centres the teammate, kept at the current height.
                    // Each frame, position, zoom (toward 70% of the original size) and tilt
                    // (original rotation plus 10° about x) close part of the gap, at rates of 1,
                    // 0.8 and 0.5 times deltaTime.
                    Vector3 mid = getWorldPosByViewPort(_cam, new Vector3(0.5f, 0.5f, 0.5f));
                    
                    Vector3 off = mid - transform.position;
                    Vector3 targetPos = GameSession.instance.HoldingBallTeamMate.transform.position - off;

                    targetPos.y = transform.position.y;
                    transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * 1f);

                    _cam.orthographicSize = Mathf.Lerp(_cam.orthographicSize, _orgOrthographicSize * 0.7f,
                        Time.deltaTime * 0.8f);
                    _cam.transform.rotation = Quaternion.Lerp(_cam.transform.rotation, _orgQuaternion * Quaternion.Euler(10, 0, 0),
                        Time.deltaTime * 0.5f);
                }
    }

    public override void putBall(GameObject door, GameObject ball)
    {
        // This local transform is the ball's, so both assignments below move the ball. Its resting
        // point is the level's ratio position lifted by half the rendered height; the result is
        // stored as realBallPos.
        var transform = ball.transform;
        Vector3 pos = ratioToPos(levelData.ballPos);
        Vector3 up = Vector3.up;
        Vector3 size = ball.GetComponent<MeshRenderer>().bounds.size;
        Vector3 finalPos = pos + up * (size.y * 0.5f);
        ball.transform.position = finalPos;
        transform.position = finalPos;
        GameSession.instance.realBallPos = ball.transform.position;
    }

    public override float getMaxX(float z)
    {
        // The bound shifts by (reference z − z)·tan(20°), which is 1.82 at a depth 5 units short
        // of the reference. getMinX applies the same shift, so the range keeps its width at every
        // depth.
        var offset = (_referPos.z - z) * Mathf.Tan(_camRotateY * Mathf.Deg2Rad);
        if (isLeftCam)
        {
            return _maxX - offset;
        }
        else
        {
            return _maxX + offset;
        }
        
    }

    public override float getMinX(float z)
    {
        var offset = (_referPos.z - z) * Mathf.Tan(_camRotateY * Mathf.Deg2Rad);
        if (isLeftCam)
        {
            return _minX - offset;
        }
        else
        {
            return _minX + offset;
        }
        
    }
}
