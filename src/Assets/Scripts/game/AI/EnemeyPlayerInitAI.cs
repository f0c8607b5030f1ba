/*
 * Chooses a player's first AI from its distance to the ball and the level data, then faces it
 * toward the ball at once with a random offset. A close player, or one the ball will cross toward,
 * runs into position when it is far enough from the door and the ball moves. A player within 10
 * units and beyond the ball watches it when the level has no wall. Every other player waits.
 */
using UnityEngine;

public class EnemeyPlayerInitAI : BaseAI
{

  // Use this for initialization
  void Start()
  {
    var enemeys = GameSession.instance.enemeys;

    GetComponent<BasePlayer>().stand();
    var lookForBall = false;
    var decided = false;
    var disToBall = Vector3.Distance(_ball.transform.position, transform.position);
    var levelData = LevelManager.instance.getDataByLevel(GameSession.level);
    var ballCrossToPlayer = levelData.kickType == KickType.STRAIGHT || levelData.kickType == KickType.SLIDELINE;
    // First rule: within 5.5 units, or within 15 when the kick type crosses toward players and the
    // player is on the smaller-z side of the ball.
    if (disToBall <= 5.5f || (ballCrossToPlayer && disToBall < 15 && transform.position.z < _ball.transform.position.z))
    {
      // Needs more than 4 units to the door along z; with a static ball this still counts as
      // decided, so the player ends up waiting.
      if (_door.transform.position.z - transform.position.z > 4)
      {
        if (!levelData.isBallStatic)
        {
          this.setAI<EnemeyPlayerRunToPosAI>();
          lookForBall = true;
        }
        decided = true;
      }
    }
    // Second rule, only when the first decided nothing: within 10 units, past the ball in z, and
    // no player wall.
    if (!decided && disToBall <= 10)
    {
      if (transform.position.z > _ball.transform.position.z && levelData.playerWallNum == 0)
      {
        this.setAI<EnmeyPlayerWatchBallAI>();
        lookForBall = true;
      }
    }
    if (!lookForBall)
    {
      this.setAI<EnemeyPlayerWaitAI>();
    }
    towardPos(_ball.transform.position, true);
  }

  void towardPos(Vector3 target, bool rightNow = false)
  {
    if (GetComponent<APlayer>().ground)
    {
      Vector3 moveDir = target - transform.position;
      // The two negations cancel, so the look direction is the flat vector from the player to the
      // target.
      moveDir *= -1;
      moveDir.y = 0;
      if (moveDir.magnitude != 0)
      {
        Vector3 lookAngle = Quaternion.LookRotation(-moveDir).eulerAngles;
        lookAngle.x = 0;
        lookAngle.z = 0;
        Quaternion desRota = Quaternion.Euler(lookAngle);
        // Adds a random yaw of up to 30 degrees either side.
        desRota = desRota * Quaternion.Euler(0, Random.Range(-30f, 30f), 0);
        if (!rightNow)
        {
          transform.localRotation = Quaternion.Lerp(transform.localRotation, desRota, Time.deltaTime * 30);
        }
        else
        {
          transform.localRotation = desRota;
        }
      }
    }
  }

}
