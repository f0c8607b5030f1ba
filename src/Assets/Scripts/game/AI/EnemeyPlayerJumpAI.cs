/*
 * Makes a player jump to meet the ball in the air. Start estimates when the ball will reach the
 * player horizontally and how high it will be then, and sets a clamped upward speed. While shooted
 * is false, the rigidbody and animation stay frozen, and the saved velocity comes back afterward.
 * Ball-trigger hits may hand over to KickBallOutAI or speed up a slow ball. Landing hands over to
 * EnemeyPlayerJumpedAI with the jump speed. Handlers added in Start are removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

class EnemeyPlayerJumpAI : BaseAI
{
  /// <summary>
  /// Collider height, subtracted from the predicted ball height to give the distance passed to
  /// getJumpSpd.
  /// </summary>
  float _playerTall;

  Ball ballCom;
  Rigidbody _rig;
  Rigidbody _ballRig;
  
  float _time;
  /// <summary>
  /// A TOP hit within 0.5 s after this time does not hand over to KickBallOutAI.
  /// </summary>
  public float fromTime;
  float jumpVel;
  bool _isPaused;
  bool _hitTrigger;

  float maxSpd = 5;
  /// <summary>
  /// Added unchanged to the computed vertical jump velocity.
  /// </summary>
  public Vector3 forwardVel = Vector3.zero;
  public bool needRotate = true;
  Vector3 _lastVel = Vector3.zero;

  void Start()
  {

    _playerTall = GetComponent<Collider>().bounds.size.y;


    _rig = GetComponent<Rigidbody>();

    ballCom = _ball.GetComponent<Ball>();
    _ballRig = _ball.GetComponent<Rigidbody>();

    var triggers = GetComponent<BasePlayer>().triggers;
    foreach (var trigger in triggers)
    {
      trigger.onHitBallHandler.Add(onHitBallTrigger);
    }

    jump();

  }

  void jump()
  {
    var ballSpd = _ball.GetComponent<Rigidbody>().velocity;

    var xzVel = ballSpd;
    xzVel.y = 0;

    var horizontalDir = transform.position - _ball.transform.position;
    horizontalDir.y = 0;

    var horizontalDis = horizontalDir.magnitude; // 球距离人的xz面距离

    var xzDir = horizontalDir;
    xzDir.y = 0;
    xzDir = xzDir.normalized;
    var ballHorizonVel = Vector3.Project(ballSpd, xzDir); //  球在xz面速度

    // The projected speed's magnitude is unsigned, so a ball moving away gives the same time as
    // one approaching at that speed.
    var timeToMeet = horizontalDis / ballHorizonVel.magnitude; // 预估球到玩家位置时间


    var estimateY = getBallEstimateYPoint(timeToMeet); // 预估球到玩家位置时球的高度

    var realVel = Vector3.zero;
    // E.g. t = 0.5, dis = 1 gives (1 + 1.375) / 0.5 = 4.75, doubled to 9.5, then capped at 5.
    realVel.y = getJumpSpd(timeToMeet, estimateY - _playerTall);

    _rig.velocity = realVel + forwardVel;

    this.jumpVel = realVel.y;

    if (needRotate)
    {
      transform.rotation = Quaternion.LookRotation(new Vector3(realVel.x, 0, realVel.z));
    }
  }

  void Update()
  {
    // The velocity is saved only on the first paused frame; the first frame after shooted turns
    // true restores it and unpauses the animation.
    if (!GameSession.instance.shooted)
    {
      if (!_isPaused)
      {
        _lastVel = GetComponent<Rigidbody>().velocity;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        _ani.paused = true;
      }
      _isPaused = true;
    }
    else
    {
      if (_isPaused)
      {
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().velocity = _lastVel;
        _ani.paused = false;
      }
      _isPaused = false;
    }

    if (GetComponent<APlayer>().ground)
    {
      // Grounded and no longer rising counts as landed.
      if (GetComponent<Rigidbody>().velocity.y <= 0)
      {
        var jumped = this.setAI<EnemeyPlayerJumpedAI>();
        jumped.jumpSpd = jumpVel;
      }
    }
  }

  float getJumpSpd(float t, float dis)
  {
    var g = -11f;
    // Solves dis = v t + ½ g t² for v with g = -11, doubles it, then clamps to [2.3, 5]; e.g. t =
    // 0.2, dis = -1 gives -7.8, raised to 2.3.
    var v2 = (dis - 0.5f * g * t * t) / t;
    v2 *= 2;
    if (v2 > maxSpd * 1)
    {
      v2 = maxSpd * 1;
    }
    if (v2 < 2.3f)
    {
      v2 = 2.3f;
    }
    return v2;
  }

  float getBallEstimateYPoint(float t)
  {
    var vel = _ball.GetComponent<Rigidbody>().velocity;
    // Negated realGravity is the ball's vertical acceleration; the height then follows y + vy t +
    // ½ a t².
    var a = ballCom.realGravity * -1;
    var disY = vel.y * t + 0.5f * a * t * t;
    return _ball.transform.position.y + disY;
  }

  void onHitBallTrigger(BallTrigger p, TouchPoint touchPoint)
  {
    // Ignores hits after a win or loss, before the shot, after a handoff, and within 0.5 s of the
    // ball hitting the door.
    if (GameSession.instance.isLose || GameSession.instance.isWin)
    {
      return;
    }
    if (!GameSession.instance.shooted)
    {
      return;
    }
    if (_hitTrigger)
    {
      return;
    }
    if (Time.time - GameSession.instance.hitDoorTime < .5f)
    {
      return;
    }
    GameSession.instance.hitPlayer = true;
    GameSession.instance.lastHitBallPlayer = this.gameObject;
    var ballSpd = _ballRig.velocity;
    ballSpd.y = 0;
    var ballSpdRatio = ballSpd.magnitude;
    // A random limit from 8 to 24 on the ball's horizontal speed.
    var protectValue = 8 * Random.Range(1f, 3);
    Debug.LogWarning(ballSpdRatio + "   " + protectValue);
    // A slow enough ball at the TOP point hands over to KickBallOutAI, and _hitTrigger blocks any
    // further handling here.
    if (ballSpdRatio < protectValue && touchPoint == TouchPoint.TOP && Time.time - fromTime > 0.5f)
    {
      var goOut = this.setAI<KickBallOutAI>();
      goOut.touchPoint = touchPoint;
      _hitTrigger = true;
    }
    else
    {
      if (touchPoint == TouchPoint.TOP)
      {
        var ballVel = _ballRig.velocity;
        ballVel.y = 0;
        // Otherwise a TOP touch slower than 5 horizontally is pushed to 6 to 10 in the same flat
        // direction, keeping its vertical speed.
        if (ballVel.sqrMagnitude < 5 * 5)
        {
          ballVel = ballVel.normalized * Random.Range(6f, 10f);
          ballVel.y = _ballRig.velocity.y;
          _ballRig.velocity = ballVel;
        }
      }
    }
  }

  void OnDestroy()
  {
    var triggers = GetComponent<BasePlayer>().triggers;
    foreach (var trigger in triggers)
    {
      trigger.onHitBallHandler.Remove(onHitBallTrigger);
    }
  }
}
