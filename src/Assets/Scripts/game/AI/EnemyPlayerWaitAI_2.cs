/*
 * Waits like FriendPlayerWaitAI while often checking whether this player is the enemy nearest the
 * ball. If it is nearest, grounded, within 10 units, and the first ball is ready, it plays an
 * alert and faces the ball at once. resetAI cancels the repeating check before handing over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemeyPlayerWaitAI_2 : FriendPlayerWaitAI
{
  bool _isAlert;

  protected override void resetAI()
  {
    // Stops the repeating check so it cannot keep turning the player after the wait ends.
    CancelInvoke(nameof(makeNearestPlayAlert));
    if (!_isAlert)
    {
      this.setAI<EnemeyPlayerAI>();
    }
    else
    {
      GetComponent<BasePlayer>().alert();
      GetComponent<BasePlayer>().disableAni = true;
      Invoke("reactFromAert", 0.3f);
      StartCoroutine(towardsBall());
    }
  }

  /// <summary>
  /// Turns toward the ball each frame with no end condition of its own.
  /// </summary>
  IEnumerator towardsBall()
  {
    while (true)
    {
      towardPos(_ball.transform.position);
      yield return null;
    }
  }

  void reactFromAert()
  {
    GetComponent<BasePlayer>().disableAni = false;
    this.setAI<EnemeyPlayerAI>();
  }

  void Start()
  {
    // First check after 0.06 s, then every 0.03 s until resetAI cancels it.
    InvokeRepeating(nameof(makeNearestPlayAlert), 0.06f, 0.03f);
  }

  void makeNearestPlayAlert()
  {
    var enemeys = GameSession.instance.enemeys;
    var meletime = float.MaxValue;
    GameObject nearestPlayer = null;

    // A linear scan for the smallest distance; ties keep the earlier enemy, and an empty list
    // leaves nearestPlayer null, so nothing happens.
    for (int i = 0; i < enemeys.Count; i++)
    {
      if (Vector3.Distance(_ball.transform.position, enemeys[i].transform.position) < meletime)
      {
        meletime = Vector3.Distance(_ball.transform.position, enemeys[i].transform.position);
        nearestPlayer = enemeys[i];
      }
    }

    // Only the nearest enemy acts, and only grounded, with the first ball ready and closer than 10
    // units.
    if (nearestPlayer == this.gameObject && GetComponent<BasePlayer>().ground && GameSession.instance.isFirstBallReady && meletime < 10)
    {
      nearestPlayer.GetComponent<BasePlayer>().alert();
      towardPos(_ball.transform.position, true);
    }
  }

  void towardPos(Vector3 target, bool rightNow = false)
  {
    if (GetComponent<APlayer>().ground)
    {
      Vector3 moveDir = target - transform.position;
      // The negations cancel, so the look direction is the flat vector toward the target; rightNow
      // snaps, otherwise it lerps at 30 times the frame time.
      moveDir *= -1;
      moveDir.y = 0;
      if (moveDir.magnitude != 0)
      {
        Vector3 lookAngle = Quaternion.LookRotation(-moveDir).eulerAngles;
        lookAngle.x = 0;
        lookAngle.z = 0;
        if (!rightNow)
        {
          transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(lookAngle), Time.deltaTime * 30);
        }
        else
        {
          transform.localRotation = Quaternion.Euler(lookAngle);
        }
      }
    }
  }
}
