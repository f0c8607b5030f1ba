/*
 * Lets a tap curve the ball in flight. Update records which half of the screen each press lands
 * on. Once a shot is taken and the ball is off the ground, FixedUpdate adds a sideways push
 * perpendicular to the horizontal velocity, on the side of the latest press, scaled by height.
 * LateUpdate shows a hint object on the ball while the push applies and turns its arrow toward the
 * push direction.
 */
using UnityEngine;

public class BallManuSpinControler : MonoBehaviour
{
    Rigidbody _rig;
    Ball _ball;
    Transform _ballTrans;
    Quaternion qLeft;
    Quaternion qRight;
    float _ballRadius;

    float _screenW;

    GameObject hintObj;
    Transform hintArrow;
    Transform hintCircle;
    bool _isDown = false;
    bool _isLeft = false;
    bool _isWorking = false;

    private void Awake()
    {
        _screenW = Screen.width;
        _ball = GetComponent<Ball>();
        _ballTrans = _ball.transform;
        _rig = _ball.GetComponent<Rigidbody>();
        _ballRadius = _ball.GetComponent<Collider>().bounds.size.y / 2;
        qLeft = Quaternion.Euler(0, 90, 0);
        qRight = Quaternion.Euler(0, -90, 0);

        //影响球方向和速度的框
        GameObject hint = Resources.Load<GameObject>("prefabs/BallManuSpinPrefab");
        hintObj = GameObject.Instantiate(hint);
        hintObj.SetActive(false);
        hintArrow = hintObj.transform.Find("arrow");
        hintCircle = hintObj.transform.Find("circle");

    }

    void Update()
    {
        // _isDown is true only in the frame of a press, and FixedUpdate skips the push then; the
        // side choice persists until the next press and starts as qRight.
        _isDown = false;
        if (Input.GetMouseButtonDown(0))
        {
            _isDown = true;
            if (Input.mousePosition.x > _screenW / 2)
            {
                _isLeft = false;
            }
            else
            {
                _isLeft = true;
            }
        }
    }

    float SPD_RATIO = 0.1f;

    Vector3 _spinVel = Vector3.forward;

    void FixedUpdate()
    {
        _isWorking = false;
        if (_isDown) {
            return;
        }
        if (!GameSession.instance.shooted)
        {
            return;
        }

        if (_ball.grounded)
        {
            return;
        }
        
        // The velocity is turned a quarter turn about the vertical axis; the push is horizontal
        // speed × 0.1 × height factor, e.g. 20 m/s at full factor adds 2 m/s sideways each physics
        // step.
        Quaternion q = _isLeft ? qLeft : qRight;
        Vector3 targetVel = q * _rig.velocity;
        targetVel.y = 0f;
        Vector3 targetDir = targetVel.normalized;
        _spinVel = targetVel;
        _spinVel.y = 0f;

        Vector3 flyVel = _rig.velocity;
        flyVel.y = 0f;

        _rig.velocity += targetDir * flyVel.magnitude * SPD_RATIO * getRatioByHeight();
        _isWorking = true;

    }

    void LateUpdate()
    {
        if (!_isWorking)
        {
            if (hintObj.activeSelf)
            {
                hintObj.SetActive(false);
            }
        }
        else
        {

            // On first showing, the arrow snaps to the current velocity before easing toward the
            // push direction below.
            if (!hintObj.activeSelf) {
                hintObj.SetActive(true);

                Vector3 h = _rig.velocity;
                h.y = 0;

                Quaternion q2 = Quaternion.LookRotation(_rig.velocity);

                hintArrow.rotation = q2;

            }

            

        }

        hintObj.transform.position = _ballTrans.position;
        hintArrow.rotation = Quaternion.Lerp(hintArrow.rotation, Quaternion.LookRotation(_spinVel), Time.deltaTime * 30);
        Quaternion q1 = hintCircle.rotation;
        q1 *= Quaternion.Euler(0, Time.deltaTime * 30, 0);
        hintCircle.rotation = q1;

    }



    /// <summary>
    /// Height of the ball's bottom above y = 0 divided by 0.5, capped at 1 and zeroed below 0.05: a
    /// bottom at 0.25 gives 0.5, one at 0.02 gives 0.
    /// </summary>
    float getRatioByHeight() {
        float factor = (_ballTrans.position.y - _ballRadius) /0.5f;
        if (factor > 1) {
            factor = 1f;
        }
        else if (factor < 0.05f) {
            factor = 0;
        }
        return factor;
    }
}
