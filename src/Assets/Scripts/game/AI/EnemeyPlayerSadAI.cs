/*
 * Plays a player's reaction once it is grounded and slow enough. The last player to touch the ball
 * turns to the ball, plays a self-goal action and unlocks an achievement. Other players either
 * stand disappointed or walk away in an endless coroutine. Each frame the body also turns toward
 * its flat velocity. The player is moved to the onlyCollideGround layer at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EnemeyPlayerSadAI : BaseAI
{
  bool _isBadGuy;
  bool _needWalk;
  Vector3 _walkDir;
  bool _isReady;
  bool _needUpdate = true;
  float _dcc = 0.98f;


  // Use this for initialization
  void Start()
  {
    _isBadGuy = (GameSession.instance.lastHitBallPlayer == this.gameObject);
    // Greater than 0.6 gives about a 40% chance.
    _needWalk = Random.Range(0f, 1f) > 0.6f;
    // A per-player factor for horizontal damping.
    _dcc = Random.Range(0.85f, 0.98f);
    this.gameObject.layer = LayerMask.NameToLayer("onlyCollideGround");
  }

  void Update()
  {
    adjustMoveRotation();
    if (!isReady())
    {
      return;
    }
    if (!_needUpdate)
    {
      return;
    }
    // Damping runs on the first ready frame only, because every branch below sets _needUpdate to
    // false.
    var vel = GetComponent<Rigidbody>().velocity;
    vel.x *= _dcc;
    vel.z *= _dcc;
    GetComponent<Rigidbody>().velocity = vel;
    if (_isBadGuy)
    {
      vel.x *= 0;
      vel.z *= 0;
      StartCoroutine(selfGoal());
      _needUpdate = false;
      AchievementUtil.unlock("com.bravavel.footballlegend.achievement.owngoal");
    }
    else
    {
      if (!_needWalk)
      {
        vel.x *= 0;
        vel.z *= 0;
        this.GetComponent<BasePlayer>().disapoint();
        _needUpdate = false;
      }
      if (_needWalk)
      {
        _walkDir = new Vector3(Random.Range(-5f, 5f), 0, -1).normalized;
        this.GetComponent<BasePlayer>().walk();
        _needUpdate = false;
        StartCoroutine(walk());
      }
    }
  }

  /// <summary>
  /// Holds speed 1.5 each frame; OnCollisionEnter changes _walkDir.
  /// </summary>
  IEnumerator walk()
  {
    this.GetComponent<BasePlayer>().disableAni = true;
    while (true)
    {
      this.GetComponent<Rigidbody>().velocity = _walkDir * 1.5f;
      adjustMoveRotation();
      yield return null;
    }
  }

  bool isReady()
  {
    if (!GetComponent<APlayer>().ground)
    {
      return false;
    }
    // After the first pass, _isReady latches, so later frames need only the ground check; 0.8
    // squared is a speed of about 0.89.
    if (GetComponent<Rigidbody>().velocity.sqrMagnitude > 0.8f && !_isReady)
    {
      return false;
    }
    _isReady = true;
    return true;
  }

  void adjustMoveRotation()
  {
    var vel = GetComponent<Rigidbody>().velocity;
    vel.y = 0;
    // Skipped in the air or when still, since LookRotation needs a nonzero vector.
    if (vel != Vector3.zero && GetComponent<APlayer>().ground)
    {
      transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(vel), Time.deltaTime * 6);
    }
  }

  IEnumerator selfGoal()
  {
    while (true)
    {
      GetComponent<PlayerMove>().looAtTarget(_ball.transform.position, 32);
      yield return null;
      var dir = _ball.transform.position - transform.position;
      dir.y = 0;
      // Keeps turning toward the ball until within 15 degrees, checked after each frame, then
      // calls selfGoal once.
      if (Vector3.Angle(transform.forward, dir) <= 15)
      {
        break;
      }
    }
    GetComponent<BasePlayer>().selfGoal();
  }

  protected virtual void OnCollisionEnter(Collision collision)
  {
    foreach (ContactPoint contact in collision.contacts)
    {
      // Only the first contact counts: reverse, then a random quarter turn either way.
      _walkDir = Quaternion.Euler(0, Random.Range(0, 1f) > 0.5f ? 90 : -90, 0) * (-_walkDir);
      break;
    }
  }
}
