/*
 * Moves a player into its spot with a run. It teleports the player back 3.5 to 4 units, then
 * slides it forward kinematically, with the collider off, to where it started. When the time is up
 * or the spot is reached, it snaps there and restores physics with the run velocity. It then hands
 * over to EnemeyPlayerWaitAI with a delay multiplier of 5.
 */
using UnityEngine;

public class EnemeyPlayerRunToPosAI : BaseAI
{
  Vector3 targetPos;
  float vel;
  Vector3 _dir;

  /// <summary>
  /// At least 0.9 s, or the level's ballComeTime if that is longer.
  /// </summary>
  public float time = 0.9f;
  float _startTime;
  int doorDangerTriggerLayer;

  // Use this for initialization
  void Start()
  {
    _startTime = Time.time;
    time = Mathf.Max(LevelManager.instance.getDataByLevel(GameSession.level).ballComeTime, time);
    initPos();
    GetComponent<BasePlayer>().run();
    GetComponent<BasePlayer>().disableAni = true;
    doorDangerTriggerLayer = LayerMask.NameToLayer("doorDangerTrigger");
  }

  void initPos()
  {
    Vector3 moveDir = GameSession.instance.realBallPos - transform.position;
    moveDir.y = 0;
    // Aims toward the real ball position with a random yaw of up to 30 degrees.
    moveDir = Quaternion.Euler(0, Random.Range(-30f, 30f), 0) * moveDir;
    moveDir = moveDir.normalized;
    _dir = moveDir;
    this.GetComponent<Rigidbody>().isKinematic = true;
    this.GetComponent<Collider>().enabled = false;
    targetPos = transform.position;
    transform.position = transform.position - Random.Range(3.5f, 4f) * _dir;
    var mag = (transform.position - targetPos).magnitude;
    // Speed that covers the distance in time, e.g. 3.6 units over 0.9 s gives 4 units per second.
    vel = mag / time;
    transform.rotation = Quaternion.LookRotation(_dir);
  }

  void Update()
  {
    transform.rotation = Quaternion.LookRotation(_dir);
    var des_pos = transform.position + Time.deltaTime * _dir * vel;
    // Stops when time is up or when the remaining offset no longer points along _dir, meaning the
    // target is reached or passed.
    if (Time.time - _startTime >= time || Vector3.Dot(targetPos - transform.position, _dir) <= 0)
    {
      onDone();
    }
    else
    {
      transform.position = des_pos;
    }
  }

  void onDone()
  {
    transform.position = this.targetPos;
    this.GetComponent<Collider>().enabled = true;
    this.GetComponent<Rigidbody>().isKinematic = false;
    // The run speed carries over as physics velocity after the handoff.
    this.GetComponent<Rigidbody>().velocity = vel * _dir;
    var wait = setAI<EnemeyPlayerWaitAI>();
    wait.delayMultipiler = 5;
  }

  /// <summary>
  /// Casts from the ball toward the player for up to 50 units, against the doorDangerTrigger layer
  /// only.
  /// </summary>
  bool isBallInDangerTrigger
  {
    get
    {
      var dir = transform.position - _ball.transform.position;
      var ray = new Ray(_ball.transform.position, dir);
      var isHited = Physics.Raycast(ray, 50, 1 << doorDangerTriggerLayer);
      return isHited;
    }
  }

}
