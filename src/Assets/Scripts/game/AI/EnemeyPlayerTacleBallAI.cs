/*
 * Plays a tackle at the ball: the tall variant when the ball is high, the ground one otherwise.
 * The body faces the ball, turns 45 degrees toward the side the ball is moving to, and the
 * animation is mirrored to match. The shadow is hidden and a session flag is set. After 0.5 or 0.6
 * s, once shooted is true, it returns to EnemeyPlayerAI, after a get-up animation for the ground
 * tackle.
 */
using UnityEngine;

class EnemeyPlayerTacleBallAI : BaseAI
{
  string aniName;
  bool _resumed;

  void Start()
  {
    GetComponentInChildren<SimpleShadow>().enabled = false;
    aniName = getAniName();
    _ani.playAni(aniName, false);
    GetComponent<APlayer>().disableAni = true; // because the ai3dAni should keep playing;
    GetComponent<Rigidbody>().velocity = Vector3.zero;
    if (aniName == "tacleBall")
    {
      Invoke("resumeFromAni", .5f);
    }
    else
    {
      Invoke("resumeFromAni", .6f);
    }
    var ballPos = _ball.transform.position;
    var playerPos = transform.position;
    var dir = ballPos - playerPos;
    dir.y = 0;
    transform.rotation = Quaternion.LookRotation(dir);
    var ballVel = _ball.GetComponent<Rigidbody>().velocity;
    // The cross of dir with up points to one side; a positive dot means the ball moves toward it,
    // giving a mirrored animation and +45 degrees.
    var val = Vector3.Cross(dir, Vector3.up);
    if (Vector3.Dot(val, ballVel) > 0)
    {
      _ani.transform.Find(aniName).localScale = new Vector3(-1, 1, 1);
      transform.localRotation *= Quaternion.Euler(0, 45, 0);
    }
    else
    {
      _ani.transform.Find(aniName).localScale = new Vector3(1, 1, 1);
      transform.localRotation *= Quaternion.Euler(0, -45, 0);
    }
    GameSession.instance.enemeyTacledBall = true;
  }

  string getAniName()
  {

    // Ball height above 0.75 picks the tall variant.
    if (_ball.transform.position.y > 0.75f)
    {
      return "tacleBallTall";
    }
    return "tacleBall";
  }

  void resumeFromAni()
  {
    _resumed = true;
  }

  void Update()
  {
    if (!_resumed)
    {
      return;
    }
    if (!GameSession.instance.shooted)
    {
      return;
    }
    // The ground tackle plays its get-up animation before handing back; the tall one hands back at
    // once.
    if (aniName == "tacleBall")
    {
      _ani.playAni("tacleBallResume", false, () =>
        {
          setAiBack();
        });
    }
    else
    {
      setAiBack();
    }
  }

  void setAiBack()
  {
    GetComponentInChildren<SimpleShadow>().enabled = true;
    GetComponent<Rigidbody>().velocity = Vector3.zero;
    GetComponent<APlayer>().disableAni = false;
    GetComponent<BasePlayer>().stand();
    var enemeyAi = this.setAI<EnemeyPlayerAI>();
    // Sets the new AI's reaction time multiplier to 0.
    enemeyAi.reactTimeMultiper = 0f;
  }
}
