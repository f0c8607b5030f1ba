/*
 * After a goal, sends an enemy player running to the ball to kick it back out with a turn-back
 * animation, then hands over to EnemeyPlayerSadAI. While the player is grounded, Update chases the
 * ball. It gives up if the player is wide of the goal, if the ball leaves a narrow band around the
 * goal line, if 1.5 s have passed since the win, or if the player is already beyond the ball.
 * Within 0.5 units the player kicks once, and the get-up animation ends the AI.
 */
using UnityEngine;

public class EnemeykickBallAfterGoalAI : BaseAI
{
    PlayerMove _playerMove;
    /// <summary>
    /// Set on reaching the ball or in end, after which Update does nothing.
    /// </summary>
    bool _arrived;

    // Start is called before the first frame update
    void Start()
    {
        _playerMove = GetComponent<PlayerMove>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_arrived) {
            
            return;
        }
        if (!GetComponent<APlayer>().ground) {
            return;
        }
        var target = _ball.transform.position;
        // Near the goal line, being more than 3.9 from the goal's x on either side ends the chase.
        if (transform.position.z >= GameConfig.doorPos.z - 0.8f) {
            if (transform.position.x < GameConfig.doorPos.x - 3.9f || transform.position.x > GameConfig.doorPos.x + 3.9f) {
                end();
                return;
            }
        }
        if (target.z > GameConfig.doorPos.z + 0.55f) {
            end();
            return;
        }
        if (target.z < GameConfig.doorPos.z - 0.55f) {
            end();
            return;
        }
        if(Time.time - GameSession.instance.winTime > 1.5f) {
            end();
            return;
        }
        if(transform.position.z > target.z) {
            end();
            return;
        }
        _playerMove.moveUpdate(target, 5f, 0.1f, ArriveMoveEnum.PRE_DECELERATE);
        var dif = transform.position - target;
        dif.y = 0;        
        if(dif.magnitude <= 0.5f) {
            _arrived = true;
            doWhatYouShouldDo();
        }        
    }

    void doWhatYouShouldDo() {
        if(_ball.transform.position.y > 1f) {
            end();
            return;
        }
        _playerMove.stopMoveNow();
        GetComponent<APlayer>().disableAni = true;
        // The facing is mirrored in the back plane. Any heading more than 80 degrees from straight
        // back is replaced by straight back.
        Vector3 kickDir = Vector3.Reflect(transform.forward, Vector3.back);
        if (Vector3.Angle(kickDir, Vector3.back) > 80) {
            kickDir = Vector3.back;
        }
        kickDir = kickDir.normalized;
        // The up component is set after normalizing, so a lift of 0.8 to 1.2 is added on top of
        // the unit horizontal direction.
        kickDir.y = Random.Range(0.8f, 1.2f);
        var aniName = "turnBackKick";        
        transform.localRotation = Quaternion.LookRotation(new Vector3(kickDir.x, 0, kickDir.z));
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        // The animation child is mirrored: its x scale is 1 when the player is right of the ball
        // and -1 otherwise.
        transform.Find("body/" + aniName).transform.localScale = new Vector3(-getShootAniScaleX(), 1, 1);
        this.gameObject.AddComponent<TurnBackKickHelper>().targetDir = kickDir;
        // 0.1 s into the animation the ball is moved under the player and launched at 8 to 12
        // times kickDir.
        delayTo(() => { _ball.gameObject.layer = LayerMask.NameToLayer("onlyCollideGround"); _ball.GetComponent<Rigidbody>().velocity = kickDir * Random.Range(8f, 12f); var pos = _ball.transform.position; pos.x = transform.position.x; pos.z = transform.position.z; _ball.transform.position = pos; }, 0.1f);
        _ani.playAni(aniName, false, () => {
            Invoke("getup", 0.3f);
        });
    }

    void getup() {
        _ani.playAni("getup", false, () => {
            var p = GetComponent<BasePlayer>();
            GetComponentInChildren<SimpleShadow>().enabled = true;
            p.disableAni = false;
            end();
        });
    }

    protected virtual float getShootAniScaleX() {
        if (transform.position.x > _ball.transform.position.x) {
            return -1;
        }
        return 1;
    }

    void end() {
        _arrived = true;
        this.setAI<EnemeyPlayerSadAI>();
    }
}
