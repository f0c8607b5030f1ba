/*
 * Works out, on each Update, the point a player runs to in order to reach the ball and passes it
 * to PlayerMove.moveUpdate. init must run first; it wires up the player, the ball and the ball's
 * MovePredict and shares the player's reach height with the predictor. If the ball is judged out
 * of reach in the air, the target is a predicted drop point or a reachable point on its arc;
 * otherwise it is a point ahead on the ball's horizontal path. The target's z never goes beyond
 * door z - 0.5.
 */
using UnityEngine;

public class ChaseBallControler
{
    Transform _targetTrans;
    Transform _myTrans;
    Rigidbody _ballRig;
    Rigidbody _myRig;
    Ball _ball;
    public float maxSpd = 5f;
    PlayerMove _moveComp;
    public RoleEnum role = RoleEnum.MIDDLE;

    float playerRadius = 0.5f;
    float playerTall = 2.25f;
    float gravity = 10f;
    
    public MovePredict _predict;//球的预测路径脚本
    public void init(APlayer player,Ball ball,float maxSpd, RoleEnum role){
        _myTrans = player.transform;
        _ball = ball;
        _myRig = player.GetComponent<Rigidbody>();
        _targetTrans = ball.transform;
        _ballRig = ball.GetComponent<Rigidbody>();
        _predict = ball.GetComponent<MovePredict>();
        _moveComp = player.GetComponent<PlayerMove>();
        this.maxSpd = maxSpd;
        this.role = role;
        // Gravity is overwritten with -11 and playerTall with collider height plus 0.25; that
        // height is pushed into the predictor so both use one reach threshold.
        gravity = -11f;
        playerTall = player.GetComponent<Collider>().bounds.size.y + 0.25f;
        _predict.playerTall = playerTall;
        playerRadius = 0.5f;
        
    }

    /// <param name="ignoreAirBall">忽略不良状态下，没有追到球的Update</param>
    public void Update(bool ignoreAirBall = false)
    {
        
        
        //默认追赶路线
        //----------------------------------
        Vector3 diff = _targetTrans.position - _myTrans.position;
        diff.y = 0;
        float DIS = diff.magnitude;
        Vector3 dir = diff.normalized;
        

        Vector3 ballVel = _ballRig.velocity;
        Vector3 horiBallVel = ballVel;
        horiBallVel.y = 0;


        // Extra reach allowance: 1 for defenders, 0.5 for every other role.
        float OFFSET = role == RoleEnum.DEFENDER ? playerRadius * 2 : playerRadius * 1;
        Vector3 target = _targetTrans.position;
        //默认追赶

        //发现球继续在高空
        bool isHighHead = false;
        // isTimeUp means chase the ball in the air: it is above reach height, or below it and
        // falling with a positive BOUNCE_HEAD reach time or a drop point behind the player, or
        // rising toward a FIRST_HIGH point that can't be reached or lies behind. A ball exactly at
        // playerTall sets nothing.
        bool isTimeUp = false; //2个判断条件 && 时间也要跑
        if (_targetTrans.position.y > playerTall) { // 发现球在高空
            isTimeUp = true;
        } else {
            if (_targetTrans.position.y < playerTall) {
                if (_ballRig.velocity.y < 0) {
                    
                    BallDropPoint dropPoint = _predict.getDropPoint(BallDropPointType.BOUNCE_HEAD);
                    if (dropPoint.reachTime > 0) {
                        isTimeUp = true;
                    } else {
                        Vector3 diff1 = dropPoint.pos - _myTrans.position;
                        diff1.y = 0;
                        // A non-positive dot product means the drop point is not ahead of the
                        // player in the ball's direction.
                        if (Vector3.Dot(diff1, diff) <= 0) {
                            isTimeUp = true;
                        }
                    }
                    

                    
                }
            }
            //判定一次球
            if(_targetTrans.position.y < playerTall){
                if (_ballRig.velocity.y > 0) {
                    BallDropPoint dropPoint = _predict.getDropPoint(BallDropPointType.FIRST_HIGH);
                    if (dropPoint.reachTime > 0) {
                        if (!canReachDP(dropPoint)) {
                            isTimeUp = true;
                        }
                        else {
                            //判断落地点是否在自己身后
                            Vector3 diff1 = dropPoint.pos - _myTrans.position;
                            diff1.y = 0;
                            if (Vector3.Dot(diff1, diff) <= 0) {
                                isTimeUp = true;
                            }
                        }

                    }
                }
            }
        }

        //有可能预测会失败，预测点可能是不存在的, 中锋和后卫需要用这个点，用于抢头球
        if (!ignoreAirBall && isTimeUp) {//追落地点
            // Midfielders and defenders aim at the BOUNCE_GROUND point, others at BOUNCE_HEAD; if
            // maxSpd × reachTime plus the allowance falls short of the distance, the SECOND point
            // is used instead.
            BallDropPoint dropPoint = _predict.getDropPoint(role == RoleEnum.MIDDLE || role == RoleEnum.DEFENDER ? BallDropPointType.BOUNCE_GROUND : BallDropPointType.BOUNCE_HEAD);
            Vector3 dropDiff = dropPoint.pos- _myTrans.position;
            dropDiff.y = 0;
            float dropDis = dropDiff.magnitude;
            float dropMySpd = maxSpd * dropPoint.reachTime;
            target = dropPoint.pos;
            bool isValidP1 = false;
            if (dropMySpd + OFFSET < dropDis) {
                dropPoint = _predict.getDropPoint(BallDropPointType.SECOND);
                target = dropPoint.pos;
                isValidP1 = true;
            }

            
        //追二次碰撞点，是自己的位置到目标有效距离的2倍范围，并且 -speed * reachTime > ballHorionMagnitude + speed * x; 

            if (target.z > GameConfig.doorPos.z + 1) { //二次碰撞点要回救，第二alg
                isHighHead = false;
            }
            else {
                isHighHead = true;
            }

            //人可以赶到的最高点，大前提是不能出球场
            if (role != RoleEnum.DEFENDER) {
                // Samples the ball's arc at 15%, 30%, 45% and 60% of the straight-run time DIS /
                // maxSpd (DIS 10 and maxSpd 5 give 0.3 to 1.2 s), skips points above reach height,
                // and takes the first the player can reach at maxSpd once a body width is taken
                // off the distance.
                for (int i = 1; i < 5; i++) {
                    float mulTime = i * (DIS / maxSpd) * 0.15f;
                    Vector3 pTargetPos1 = horiBallVel * mulTime + _targetTrans.position;
                    pTargetPos1.y = _targetTrans.position.y + _ballRig.velocity.y * mulTime + 0.5f * gravity * mulTime * mulTime;
                    if (pTargetPos1.y > playerTall) {
                        continue;
                    }
                    float arcLen = (pTargetPos1 - _myTrans.position).magnitude - playerRadius * 2;
                    float needSpd = arcLen / mulTime;
                    if (needSpd <= maxSpd) {
                        target = pTargetPos1;
                        break;
                    }
                }
            }
            
       
        
        }
        
        //球在空中，优先高度套圈内, 以下是高度套圈内的算法, 为什么不用下面，因为每次只能判定一个球，高度和结束时间
        //这个可能有bug，还是小于就没有必要吧，基本不会有小于，只会走地
        if (!isHighHead) { // 追第二落点

            bool isShaoQiu = false;
            float mulAngle = Vector3.Angle(- dir,ballVel);
            // A ball within 2 m moving within 10° of straight at the player is met by nudging the
            // target a step ahead of the player toward the ball.
            if (DIS <= 2f && mulAngle < 10) { //2m 10度，已经不正对球方向
                isShaoQiu = true;
                target = Vector3.Lerp(_myTrans.forward + _myTrans.position , _targetTrans.position,Time.deltaTime);
            }

            if (!isShaoQiu) {
                for (int i = 1; i < 5; i++) {
                    float mulTime = i * (DIS / maxSpd) * 0.15f;
                    Vector3 pTargetPos1 = horiBallVel * mulTime + _targetTrans.position;
                    float arcLen = (pTargetPos1 - _myTrans.position).magnitude - playerRadius * 2;
                    float needSpd = arcLen / mulTime;
                    if (needSpd <= maxSpd) {
                        target = pTargetPos1;
                        isShaoQiu = true;
                        break;
                    }
                }
            }

            // Fallback when no sample is reachable: lead time is DIS over the gap between ball
            // velocity and the player's forward speed, floored at maxSpd so the lead never exceeds
            // DIS / maxSpd.
            if (!isShaoQiu) { // 完全追不到，尽量往水平方向追, 头球不能进入最高点，才会走这步
                float val = (horiBallVel - _myTrans.forward * maxSpd).magnitude;
                if (val < maxSpd) {
                    val = maxSpd;
                }
                float t = DIS / val;

                target = horiBallVel * t + _targetTrans.position;
            }
            
        }


        //防止第二落点超出了大门
        if (target.z > GameConfig.doorPos.z - 0.5f) {
            target.z = GameConfig.doorPos.z - 0.5f;
        }

        _moveComp.moveUpdate(target, maxSpd, 0.1f,ArriveMoveEnum.PRE_DECELERATE, false);
    }




    /// <summary>
    /// Reachable when maxSpd × reachTime + playerRadius covers the horizontal distance; with maxSpd
    /// 5 and reachTime 0.8 that is 4.5.
    /// </summary>
    bool canReachDP(BallDropPoint dp) {
        Vector3 pTargetPos1 = dp.pos - _myTrans.position;
        pTargetPos1.y = 0;
        float DIS = pTargetPos1.magnitude;
        float spd = maxSpd * dp.reachTime;
        if (spd + playerRadius < DIS) {
            return false;
        }
        return true;
    }
}
