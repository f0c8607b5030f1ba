/*
 * Plays one of two player-tackle animations, chosen at random, with collider and gravity off. The
 * player faces the teammate holding the ball if there is one, else the ball. The animation is
 * mirrored by the side the ball's velocity, or the holder-to-ball line, points to. After 0.5 s the
 * matching reset animation plays. Once it finishes and shooted is true, the player turns toward
 * the ball for 0.6 s, then physics and animation are restored and control returns to
 * EnemeyPlayerAI.
 */
using UnityEngine;

internal class EnemeyPlayerTaclePlayerlAI : BaseAI
{
  float _startTime;
  bool _resumed;
  static System.Action blc;
  int aniDex = 1;
  void Start()
  {
    GetComponentInChildren<SimpleShadow>().enabled = false;
    // An even chance of 1 or 2, which pairs each tackle with its reset animation.
    aniDex = UnityEngine.Random.Range(0, 1f) < 0.5f ? 1 : 2;
    var aniName = getAniName();
    _ani.playAni(aniName, false, () =>
    {

    });

    GetComponent<APlayer>().disableAni = true; // because the ai3dAni should keep playing;

    GetComponent<Rigidbody>().velocity = Vector3.zero;
    GetComponent<Collider>().enabled = false;
    GetComponent<Rigidbody>().useGravity = false;

    delayTo(resumeFromAni, 0.5f);

    var teamMate = GameSession.instance.HoldingBallTeamMate;
    var ballPos = _ball.transform.position;
    var playerPos = transform.position;
    var dir = ballPos - playerPos;
    var ballVel = _ball.GetComponent<Rigidbody>().velocity;
    var checkDir = ballVel;
    // A still ball uses the direction from the holding teammate to the ball instead.
    if (checkDir.sqrMagnitude <= 0 && GameSession.instance.HoldingBallTeamMate != null)
    {
      checkDir = ballPos - GameSession.instance.HoldingBallTeamMate.transform.position;
    }
    var val = Vector3.Cross(dir, Vector3.up);//本身的方向
    transform.localRotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
    if (teamMate != null)
    {
      var dir2 = teamMate.transform.position - playerPos;
      // A holding teammate overrides the facing just set toward the ball.
      transform.localRotation = Quaternion.LookRotation(new Vector3(dir2.x, 0, dir2.z));
    }
    // A positive dot with the side vector mirrors the animation on x.
    if (Vector3.Dot(val, checkDir) > 0)//方向
    {
      _ani.transform.Find(aniName).localScale = new Vector3(-1, 1, 1);
    }
    else
    {
      _ani.transform.Find(aniName).localScale = new Vector3(1, 1, 1);
    }
  }

  void Update()
  {
    if (!GameSession.instance.shooted)
    {
      return;
    }
    if (!_resumed)
    {
      return;
    }
    // The 0.6 s count starts on the first frame that passes both checks above.
    if (GameSession.instance.shooted && _startTime == 0)
    {
      _startTime = Time.time;
    }
    if (Time.time - _startTime < .6f)
    {
      // Turns toward the ball at rate 10 during that window.
      GetComponent<PlayerMove>().looAtTarget(_ball.transform.position, 10f);
    }
    else
    {

      GetComponent<Collider>().enabled = true;
      GetComponent<APlayer>().disableAni = false;
      GetComponent<Rigidbody>().useGravity = true;
      GetComponent<BasePlayer>().stand();
      setAiBack();
    }
  }

  void resumeFromAni()
  {
    GetComponentInChildren<SimpleShadow>().enabled = true;
    _ani.playAni(getResumeAniName(), false, () =>
    {
      GetComponent<BasePlayer>().stand();
      _resumed = true;
    });
  }

  void setAiBack()
  {
    GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    GetComponent<APlayer>().disableAni = false;
    GetComponent<BasePlayer>().stand();
    // Sets the new AI's reaction time multiplier to 0.
    var enemeyAi = this.setAI<EnemeyPlayerAI>();
    enemeyAi.reactTimeMultiper = 0f;
  }

  string getAniName()
  {
    return aniDex == 1 ? "taclePlayer" : "taclePlayer2";
  }

  string getResumeAniName()
  {
    return aniDex == 1 ? "tacle_player_reset" : "tacle_player_reset2";
  }
}
