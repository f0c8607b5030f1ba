/*
 * Makes a player hop straight up at a random speed while playing a tackle animation. Body and
 * animation stay frozen while shooted is false, and the saved velocity comes back after. Once 0.25
 * s have passed since Start and the player is grounded, it hands over to EnemeyPlayerJumpedAI.
 */
using UnityEngine;

class EnemeyPlayerJumpTacleAI : BaseAI
{
  float _time;
  public Vector3 lastVel;
  bool _paused;
  float maxSpd = 5;

  void Start()
  {
    GetComponent<BasePlayer>().disableAni = true;
    jump();
    _time = Time.time;
  }

  void jump()
  {
    _ani.playAni("tacleBallMiddle", false);
    GetComponent<Rigidbody>().velocity = Vector3.up * getJumpSpd();
  }

  void Update()
  {
    if (!GameSession.instance.shooted && !_paused)
    {
      lastVel = GetComponent<Rigidbody>().velocity;
      GetComponent<Rigidbody>().isKinematic = true;
      GetComponent<Rigidbody>().velocity = Vector3.zero;
      _ani.paused = true;
      _paused = true;
      return;
    }
    if (GameSession.instance.shooted && _paused)
    {
      GetComponent<Rigidbody>().isKinematic = false;
      _ani.paused = false;
      _paused = false;
      GetComponent<Rigidbody>().velocity = lastVel;
    }
    // _time is never adjusted for pauses, so frozen time counts toward the 0.25 s.
    if (Time.time - _time > 0.25f && GetComponent<APlayer>().ground)
    {
      // jumpSpd is left at 0 here, so EnemeyPlayerJumpedAI plays stand1 rather than land.
      this.setAI<EnemeyPlayerJumpedAI>();
    }
  }

  float getJumpSpd()
  {
    // Float overload: any value from 3 to 5.
    return Random.Range(3, 5f);
  }
}
