/*
 * Pushes the ball with the level's wind, more strongly the higher it flies. Start turns the
 * component off during replays and deactivates the object when the wind is zero. Each physics step
 * while the ball accepts wind, the force is the wind vector times 0.025, scaled by altitude.
 */
using UnityEngine;

public class WindAffectBall : MonoBehaviour
{
    public GameObject ball;

    private Ball _b;
    private Vector3 windVel;
    private Rigidbody ballRig;
    private Transform _ballTrans;
    private float _ballRadius;
    private Ball _ballCom;

    // Use this for initialization
    void Start()
    {
        if (GameSession.isReplay)
        {
            this.enabled = false;
            return;
        }
        
        windVel = LevelManager.instance.getDataByLevel(GameSession.level).windVel;
        ballRig = ball.GetComponent<Rigidbody>();
        _ballCom = ball.GetComponent<Ball>();
        _b = ball.GetComponent<Ball>();
        _ballTrans = ball.transform;
        gameObject.SetActive(windVel.sqrMagnitude>0);
        _ballRadius = _ballCom.GetComponent<Collider>().bounds.size.y / 2;
    }

    void FixedUpdate()
    {
        if (_ballCom.affectByWind == false)
        {
            return;
        }
        var force = windVel*0.025f;
        // The scale is the height of the ball's underside above 0.5, capped at 1 and cut to 0
        // below 0.05. For example, a centre at y = 1.0 with radius 0.11 gives 0.39.
        var altitudeForce = (_ballTrans.position.y - _ballRadius - 0.5f) / 1;
        if (altitudeForce > 1)
        {
            altitudeForce = 1;
        }
        else if (altitudeForce < 0.05f)
        {
            altitudeForce = 0;
        }
        var finalForce = force * altitudeForce;
        if (finalForce.sqrMagnitude > 0)
        {
            ballRig.AddForce(finalForce);
        }
    }
}
