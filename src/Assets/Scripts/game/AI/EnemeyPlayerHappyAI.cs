/*
 * Picks one reaction for a player once it has landed and nearly stopped. A coroutine checks every
 * frame until the player is ready, then onReady chooses one reaction. The player who last touched
 * the ball asks for it. A player near a hit keeper applauds and keeps turning to face him. Other
 * players may walk off, celebrate or idle. Walking is an endless coroutine that resets the
 * velocity each frame, Update damps horizontal speed and turns the body toward its motion, and
 * collisions swing the walk direction sideways.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemeyPlayerHappyAI : BaseAI
{
  Vector3 _walkDir;


  // Use this for initialization
  void Start()
  {
    StartCoroutine(checkReady());
  }

  /// <summary>
  /// Yields one frame before the first check, then polls isReady every frame; onReady runs once and
  /// the coroutine ends.
  /// </summary>
  IEnumerator checkReady()
  {
    while (true)
    {
      yield return null;

      if (isReady())
      {
        onReady();
        yield break;
      }
    }
  }

  void onReady()
  {

    // Branches are tried in order, so only the first match plays; the random draws are
    // independent, e.g. walking has a 20% draw, then celebrate and relaxed stand each take 30% of
    // what is left.
    if (GameSession.instance.lastHitBallPlayer == this.gameObject)
    {
      _ani.playAni("askBall", false, () =>
      {
        // The integer overload of Random.Range excludes its maximum, so this picks stand1 to
        // stand4.
        _ani.playAni("stand" + Random.Range(1, 5), false);
      });
    }
    else if (needApplause())
    {
      _ani.playAni("applause", true);
      StartCoroutine(rotateToKeeper());
      // The shared flag makes needApplause return false for players handled later, so they skip
      // this branch while it stays set.
      GameSession.instance.applause = true;
    }
    else if (Random.Range(0, 1f) < 0.2f || transform.position.z >= GameConfig.doorPos.z || tooCloseToKeeper())
    {
      StartCoroutine(walk());
    }
    else if (Random.Range(0, 1f) < 0.3f)
    {
      _ani.playAni("celebrate", false);
      Invoke("resetAni", 1f);
    }
    else if (Random.Range(0, 1f) < 0.3f)
    {
      _ani.playAni("stand_relaxy", false);
    }
    else
    {
      _ani.playAni("stand" + Random.Range(1, 5), false);
    }
    GetComponent<BasePlayer>().disableAni = true;
  }

  bool tooCloseToKeeper()
  {
    var keeper = KickSceneObjects.keeper;
    if (keeper == null)
    {
      return false;
    }
    var dis = Vector3.Distance(keeper.transform.position, transform.position);
    // 1.5 is also the inner limit in needApplause, so a player this close falls through to walking
    // instead of applauding.
    return dis <= 1.5f;
  }

  bool needApplause()
  {
    if (GameSession.instance.applause)
    {
      return false;
    }
    var keeper = KickSceneObjects.keeper;
    if (keeper == null)
    {
      return false;
    }
    var dis = Vector3.Distance(keeper.transform.position, transform.position);
    // Applause only when the keeper was hit and this player is more than 1.5 and less than 8 units
    // from him.
    if (keeper != null && GameSession.instance.hitKeeper && dis < 8 && dis > 1.5f)
    {
      return true;
    }
    return false;
  }

  IEnumerator rotateToKeeper()
  {
    var keepr = KickSceneObjects.keeper;
    if (keepr == null)
    {
      yield break;
    }
    // Never ends by itself; turns toward the keeper on the flat plane at up to 2000 degrees per
    // second.
    while (true)
    {
      var moveDir = keepr.transform.position - transform.position;
      moveDir.y = 0;
      transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(moveDir), Time.deltaTime * 2000);
      yield return null;
    }
  }

  void resetAni()
  {
    GetComponent<BasePlayer>().stand();
  }

  IEnumerator walk()
  {
    // Heads toward -z with a random sideways slant: x in [-5, 5] with z = -1, so up to about 79
    // degrees off -z.
    _walkDir = new Vector3(Random.Range(-5f, 5f), 0, -1).normalized;
    this.GetComponent<BasePlayer>().walk();
    while (true)
    {
      yield return null;
      // Coroutines resume after Update, so this overrides the damping each frame and keeps the
      // speed at 2.
      this.GetComponent<Rigidbody>().velocity = _walkDir * 2;
      GetComponent<BasePlayer>().disableAni = true;
    }
  }

  private void Update()
  {
    var vel = GetComponent<Rigidbody>().velocity;
    // A squared speed of 0.1 is a speed of about 0.32.
    if (vel.sqrMagnitude > 0.1f)
    {
      adjustMoveRotation();
    }
    // Horizontal speed loses 2% each frame; vertical speed is left to gravity.
    vel.x *= 0.98f;
    vel.z *= 0.98f;
    GetComponent<Rigidbody>().velocity = vel;
  }

  bool isReady()
  {
    if (!GetComponent<APlayer>().ground)
    {
      return false;
    }
    // A squared speed of 0.3 is a speed of about 0.55.
    if (GetComponent<Rigidbody>().velocity.sqrMagnitude > 0.3f)
    {
      return false;
    }
    return true;
  }

  void adjustMoveRotation()
  {
    var vel = GetComponent<Rigidbody>().velocity;
    vel.y = 0;
    transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(vel), Time.deltaTime * 500);
  }
  protected virtual void OnCollisionEnter(Collision collision)
  {
    foreach (ContactPoint contact in collision.contacts)
    {
      // Only the first contact counts: the direction is reversed, then turned 90 degrees either
      // way, so the net result is a right-angle turn to a random side.
      _walkDir = Quaternion.Euler(0, Random.Range(0, 1f) > 0.5f ? 90 : -90, 0) * (-_walkDir);
      break;
    }
  }
}
