/*
 * Makes the child named graphic rock about its X axis after a hit, like a spring. onHit turns the
 * hit height and horizontal velocity into a rotation speed clamped to ±6. Update adds that speed
 * into _rotation, pulls the angle back toward zero with _damp, bleeds speed with friction, and
 * zeroes both once the motion is small. Start must run before onHit, because it caches the
 * transform, the child and the mesh height.
 */
using UnityEngine;

public class ShakeBack : MonoBehaviour
{
    private float height;

    /// <summary>
    /// 旋转值
    /// </summary>
    private float _rotation;

    /// <summary>
    /// 图形坐标对象
    /// </summary>
    private Transform _graphicTrans;

    private Transform myTrans;

    private float _damp = 150;

    /// <summary>
    /// 旋转速度
    /// </summary>
    private float _spd;
    void Start()
    {
        myTrans = transform;
        _graphicTrans = transform.Find("graphic");
        height = GetComponentInChildren<MeshRenderer>().bounds.size.y;
    }

    public void addRotateSpd(float spd)
    {
        _spd = spd;
    }

    public void onHit(Vector3 hitPoint, Vector3 vel)
    {
        // Maps hit height to a factor from 0.1 at the pivot to 1.0 at the top of the mesh.
        // Example: a hit halfway up gives 0.5, then 0.1 + 0.45 = 0.55.
        float ratio = (hitPoint.y - myTrans.position.y) / height;
        ratio = (0.1f) + (0.9f * ratio);
        Vector3 dir = myTrans.rotation * Vector3.forward;
        if (dir == Vector3.zero)
        {
            dir = Vector3.forward;
        }
        // Only horizontal velocity along the object's forward counts, so a purely sideways hit
        // gives zero speed.
        vel.y = 0;
        float dot = Vector3.Dot(dir.normalized, vel);
        float spd = dot * ratio;
        if(spd > 6)
        {
            spd = 6;
        }
        if(spd < -6)
        {
            spd = -6;
        }
        addRotateSpd(spd);
    }

    private float spdRatio = 60;

    private float friction = 20;
    // Update is called once per frame
    void Update()
    {
        // Skips all work while the object is at rest.
        if (_rotation == 0 && _spd == 0)
        {
            return;
        }


        // spdRatio of 60 scales speed into degrees per second of rotation.
        _rotation += _spd * Time.deltaTime * spdRatio;
        float dir = 1;
        if (_rotation > 0)
        {
            dir = -1;
        }
        else
        {
            dir = 1;
        }
        float rotat = dir * _damp * Time.deltaTime;
        // The restoring push grows with the angle up to 5 degrees and stays at full _damp beyond
        // that. Example: at 2.5 degrees it is halved.
        rotat *= Mathf.Min(1, Mathf.Abs(_rotation) / 5);
        _spd = _spd + rotat;

        if (_spd > 0)
        {
            _spd -= friction * Time.deltaTime;
            if (_spd < 0)
            {
                _spd = 0;
            }
        }
        else
        {
            _spd += friction * Time.deltaTime;
            if (_spd > 0)
            {
                _spd = 0;
            }
        }

        // Below these thresholds the motion is stopped outright, so the early return applies on
        // the next frame.
        if (Mathf.Abs(_rotation) < 0.6f && Mathf.Abs(_spd) < 0.01f)
        {
            _spd = 0;
            _rotation = 0;
        }


        var from = _graphicTrans.rotation.eulerAngles;
        // Only the X Euler angle is replaced; Y and Z are taken from the current rotation.
        _graphicTrans.rotation = Quaternion.Euler(_rotation, from.y, from.z);
    }
}
