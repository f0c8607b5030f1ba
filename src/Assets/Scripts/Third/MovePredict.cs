/*
 * Each frame, predicts where the ball crosses given heights using projectile motion with the
 * ball's real gravity, a simple horizontal drag and a bounce factor. _dp1 is the first ground
 * landing, _dp2 the second landing after bouncing from _dp1, _dp0 the crossing of player height,
 * and _dp3 the earlier crossing of a lower height after the first bounce. getDropPoint(type)
 * exposes them, and the component disables itself in replays.
 */
using UnityEngine;

public class MovePredict : MonoBehaviour
{
    private Transform _myTrans;
    private Rigidbody _myRig;
    private Ball _ball;
    private float drag=0.02f;
    private float bounce=0.75f;
    public Transform dropTrans1;
    public Transform dropTrans2;
    private BallDropPoint _dp0=new BallDropPoint();
    private BallDropPoint _dp1=new BallDropPoint();
    private BallDropPoint _dp2=new BallDropPoint();
    private BallDropPoint _dp3=new BallDropPoint();

    public float playerTall=2.45f;

    void Start()
    {
        if(GameSession.mode==GameMode.REPLAY||GameSession.isReplay==true)
        {
            this.enabled=false;
            return;
        }
        _ball=GetComponent<Ball>();
        _myTrans=transform;
        _myRig=GetComponent<Rigidbody>();
        // Calling Update here fills the predictions before the first frame.
        Update();
    }

    void Update()
    {
        var grav=-_ball.realGravity;
        getDropPoint(playerTall,_myTrans.position,_myRig.velocity,grav,_dp0);
        getDropPoint(0,_myTrans.position,_myRig.velocity,grav,_dp1);
        if(dropTrans1!=null)
        {
            // The marker combines the x of the ground landing with the z of the player-height
            // crossing.
            dropTrans1.position=new Vector3(_dp1.pos.x,dropTrans1.position.y,_dp0.pos.z);
        }
        // _dp2 and _dp3 start from the first landing with the bounced velocity, so they depend on
        // _dp1 being computed first.
        getDropPoint(0,_dp1.pos,_dp1.reachVel,grav,_dp2);
        if(dropTrans2!=null)
        {
            dropTrans2.position=new Vector3(_dp2.pos.x,dropTrans2.position.y,_dp2.pos.z);
        }
        getDropPoint(playerTall-0.55f,_dp1.pos,_dp1.reachVel,grav,_dp3,false);
    }

    public BallDropPoint getDropPoint(BallDropPointType type)
    {
        if(type==BallDropPointType.FRIST)
        {
            return _dp1;
        }
        if(type==BallDropPointType.SECOND)
        {
            return _dp2;
        }
        if(type==BallDropPointType.BOUNCE_HEAD)
        {
            return _dp3;
        }
        return _dp0;
    }

    /// <summary>
    /// Solves h + v·t + g·t²/2 = 0, scaled by 2, for the time to reach height y, with gravity
    /// passed as a negative value. For example, h = 1, v = 0 and g = -10 give roots ±0.447, and the
    /// later root 0.447 s is used when useMaxTime is set. With no real root the time is 0, so the
    /// point is the current xz at height y.
    /// </summary>
    public BallDropPoint getDropPoint(float y,Vector3 nowPos,Vector3 nowVel,float gravity,BallDropPoint dp,bool useMaxTime=true)
    {
        var time=0f;
        var h = nowPos.y-y;
        var a0=gravity;
        var b0=nowVel.y*2;
        var c0=h * 2;
        
        var delt=b0*b0-4.0f*a0*c0;
        
		if(delt<0)
        {
            time=0;
        }
		else if(delt==0)
        {
            time = -b0 / 2.0f * a0;
        }
        else
        {  
            float delt1 = (-b0 + Mathf.Sqrt(delt)) / 2.0f / a0;  
            float delt2 = (-b0 - Mathf.Sqrt(delt)) / 2.0f / a0;
            if(delt1>delt2)
            {
                time=useMaxTime?delt1:delt2;
            }
            else
            {
                time=useMaxTime?delt2:delt1;
            }
        }
        var vel1=nowVel;
        vel1.y=0;
        var vel2=nowPos;
        vel2.y=y;
        vel2+=vel1*time;
        // Drag reduces horizontal travel by 0.5 × drag × t² along the direction of motion.
        vel2-=0.5f*vel1.normalized*drag*time*time;
        dp.pos=vel2;
        dp.reachTime=time;
        var vely=nowVel.y+a0*time;
        // Horizontal velocity is kept and the arrival vertical speed is reversed and scaled by
        // bounce; arriving at -8 gives 6 upward.
        dp.reachVel=vel1-Vector3.up*vely*bounce;
        return dp;
    }
}

/// <summary>
/// Result holder that getDropPoint overwrites in place each frame.
/// </summary>
public class BallDropPoint
{
    public float reachTime;
    public Vector3 pos;
    public Vector3 reachVel;
}
