/*
 * Drives a goalkeeper each frame once the ball has been shot. It predicts where the ball will
 * cross the vertical plane through the keeper. It then walks a fixed priority list of checks and
 * acts on the first one that matches: it moves the keeper through PlayerMove, sets rigidbody
 * velocities for jumps and dives, or calls setAI with a more specific keeper AI. Update fills
 * _collidePlanePoint and caches the danger-ray result before most checks run, so both are
 * per-frame shared state. Throughout, the goal lies toward +z (targets are clamped to doorPos.z -
 * 0.5), the ball arrives from -z, and x is the sideways dive axis. Ball contact arrives through
 * BallTrigger callbacks that are registered in init, removed in OnDestroy, and lead to a holding
 * AI only once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class KeeperAI : BaseAI
{
    /// <summary>
    /// Seconds after the shot during which the keeper only turns and slows. It is multiplied by
    /// reactMultipiler, and by 0.15 after the keeper has been hit, so 0.25 becomes 0.0375.
    /// </summary>
    public float reactDelay = 0.25f;
    /// <summary>
    /// Horizontal distance beyond which a ball heading for the danger trigger makes the keeper hold
    /// position once the react delay has passed.
    /// </summary>
    public float reactDis = 15;
    /// <summary>
    /// Upper bound for jump and dive speeds. Several paths clamp vertical speed to fractions of it,
    /// such as 0.8 * 5 = 4.
    /// </summary>
    public float maxJumpSpd = 5;
    /// <summary>
    /// Running speed cap, also used as a yardstick for "fast ball" tests (for example, more than 2
    /// * 4 = 8 in checkIsLate).
    /// </summary>
    public float maxRunSpd = 4;
    public float toDoorDis = 5;
    /// <summary>
    /// Scales reactDelay in checkIsReact and checkNeedReactNow. If reactDelay * reactMultipiler is
    /// zero or less, checkNeedReactNow never fires.
    /// </summary>
    public float reactMultipiler = 1;

    private float ballRadius;
    private Transform _myTrans;
    private Transform _ballTrans;
    private Rigidbody _ballRig;
    private Transform _doorTrans;
    private float keeperRadis;

    private Rigidbody _myRig;

    private float _startToBallDis;

    private Ball _ballCom;
    private MovePredict _predict;
    private BaseKeeper keeper;
    private LevelData _levelData;

    private float _keeperTall;

    /// <summary>
    /// Zero until the first frame in which GameSession reports the shot. Every "time since shot"
    /// test measures from this value.
    /// </summary>
    private float _startTime;

    /// <summary>
    /// Predicted crossing point of the ball with the keeper's plane and the time until it gets
    /// there. It is rewritten by calBallReachPlanePos every frame. A reachTime of -1 means there is
    /// no approach.
    /// </summary>
    private BallDropPoint _collidePlanePoint = new BallDropPoint();
    
    private Plane _plane = new Plane();
    private Ray _collidePointRay = new Ray();

    private Plane _moveBackPlane = new Plane();
    private Ray _moveBackRay = new Ray();

    private int playerLayer;
    private int teammateLayer;

    private PlayerMove moveComp;

    private Ray _dangerTriggerRay = new Ray();
    /// <summary>
    /// Cached once per frame in Update, so later checks share one raycast result.
    /// </summary>
    private bool _isBallInDangerTrigger;
    /// <summary>
    /// A bit mask (1 &lt;&lt; layer) used for raycasting, unlike playerLayer and teammateLayer,
    /// which hold raw layer indices.
    /// </summary>
    private int doorDangerTriggerLayer;

    /// <summary>
    /// Set on the first accepted catch. Nothing in this class resets it, so the hold AI is entered
    /// only once.
    /// </summary>
    private bool _hitBall;


    protected override void Awake()
    {
        // base.Awake must run first because the lookups below use _ball and _door.
        base.Awake();
        if (GameSession.isReplay)
        {
            // Replays disable the component before any lookups, so Update and the trigger
            // registration in init never run.
            this.enabled = false;
            return;
        }
        _ballCom = _ball.GetComponent<Ball>();
        _predict = _ball.GetComponent<MovePredict>();
        _ballTrans = _ball.GetComponent<Transform>();
        _ballRig = _ball.GetComponent<Rigidbody>();
        _myRig = GetComponent<Rigidbody>();
        _myTrans = GetComponent<Transform>();
        _doorTrans = _door.GetComponent<Transform>();
        keeper = GetComponent<BaseKeeper>();

        new InitKeeperAbility().init(this);
        _levelData = LevelManager.instance.getDataByLevel(GameSession.level);

        // Runs after the component lookups because it measures distances from _myTrans and
        // _ballTrans.
        init();
        
    }

    private void init() {
        doorDangerTriggerLayer = 1 << LayerMask.NameToLayer("doorDangerTrigger");
        playerLayer = LayerMask.NameToLayer("player");
        teammateLayer = LayerMask.NameToLayer("teammate");

        _startToBallDis = Vector3.Distance(_myTrans.position, _ballTrans.position);

        // Height and radius come from the collider's world bounds at start-up. The later checks
        // measure "above the keeper" against _keeperTall.
        _keeperTall = GetComponent<Collider>().bounds.size.y * 1;
        keeperRadis = GetComponent<Collider>().bounds.size.x / 2;

        _ani.playAni("stand", false, null);
        GetComponent<APlayer>().disableAni = false;

        ballRadius = _ball.GetComponent<Collider>().bounds.size.x / 2;

        // Subscribes both catch callbacks on every child BallTrigger. OnDestroy removes the same
        // delegates.
        BallTrigger[] triggers = GetComponentsInChildren<BallTrigger>();
        for (int i = 0; i < triggers.Length; i++) {
            triggers[i].onHitBallHandler.Add(onHitBall);
            triggers[i].onHitBallStayHandler.Add(onHitBallStay);
        }

        // Only Y rotation stays free while running. jump and fly later free Z instead, for the
        // dive spin.
        _myRig.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        moveComp = GetComponent<PlayerMove>();
        moveComp.rotateSpd = 10;
    }

    void Update()
    {
        // Records the shot time once. Because the test is on zero, this happens on the first frame
        // that shooted is true.
        if (_startTime == 0 && GameSession.instance.shooted) {
            _startTime = Time.time;
        }

        if (checkIsGameEnd()) {
            return;
        }

        if (checkIsWaitShoot())
        {
            return;
        }

        if (checkIsLate())
        {
            return;
        }

        // Cached here, after checkIsLate, which calls the property directly. Every check below
        // reads the cached value.
        _isBallInDangerTrigger = isBallInDangerTrigger;

        // Must run before the checks, because they all read _collidePlanePoint.
        calBallReachPlanePos();
        // Priority chain: the first check that returns true owns this frame. checkNeedRunPosition
        // returns true whenever the ball is within 18 of the door on a non-corner level, so the
        // corner-ball check and the idle turn only run otherwise.
        if (checkNeedReactNow())
        {
            return;
        }
        if (checkIsReact())
        {
            return;
        }
        if (checkNeedJumpToCatchDropBall())
        {
            return;
        }
        if (checkNeedJumpOrFly()) {
            return;
        }
        
        if (checkNeedMoveToBall()){
            return;
        }
        if (checkNeedMoveBack()) {
            return;
        }
        if (checkNeedMoveToCollidePoint()) {
            return;
        }
        if (checkNeedRunPosition())
        {
            return;
        }
        if (checkNeedRunForCornorBall()) {
            return;
        }
        // Fallback when no check acted and the keeper is nearly still (speed below 1): turn to
        // face the ball.
        if (_myRig.velocity.sqrMagnitude < 1)
        {
            towardTarget(_ball);
        }
    }

    private bool checkIsGameEnd() {
        if (GameSession.instance.isLose) {
            setAI<KeeperHappyAI>();
            return true;
        }
        if (GameSession.instance.isWin) {
            new SetKeeperAIWhenGoalCommand().excute(this, _ballTrans);
            return true;
        }
        return false;
    }

    private bool checkIsWaitShoot() {
        if (!GameSession.instance.shooted)
        {
            setAI<KeeperWaitAI>();
            return true;
        }
        return false;
    }

    private bool checkIsLate()
    {
        // Fires when the ball is already 0 to 2 units past the keeper toward the goal, 1 to 5
        // units away, less than 2 units above the keeper's origin, faster than twice maxRunSpd,
        // and heading into the danger trigger.
        float dis = Vector3.Distance(_ballTrans.position, _myTrans.position);
        float xzDis = _ballTrans.position.z - _myTrans.position.z;
        if(xzDis >= 0 && xzDis < 2 && dis > 1 && dis < 5) {
            if(_ballTrans.position.y - _myTrans.position.y < 2) { 
                if(_ballRig.velocity.magnitude > maxRunSpd * 2 && isBallInDangerTrigger) {
                    setAI<KeeperLateAI>();
                    return true;
                }
            }
        }
        return false;
    }

    
    private bool checkIsReact()
    {
        // Once the ball has passed the keeper in z, the react phase no longer applies.
        if (_ballTrans.position.z > _myTrans.position.z) {
            return false;
        }

        float delay = 1;

        if (GameSession.instance.hitKeeper)
        {
            delay = 0.15f; //撞球后非常快反应
        }
        // With defaults: 1.0 * 0.25 = 0.25 s of turning and braking after the shot, or 0.0375 s
        // after a keeper hit.
        if (Time.time - _startTime < reactDelay * reactMultipiler * delay)
        {
            towardTarget(_ball, false);
            decelarate();
            return true;
        }
        else {

            Vector3 vv = this._ballTrans.position - this._myTrans.position;
            vv.y = 0;
            // After the delay, a far ball on a dangerous line still returns true, so the keeper
            // does nothing this frame instead of running out.
            if (vv.sqrMagnitude > reactDis * reactDis && _isBallInDangerTrigger)
                return true;
        }

        return false;
    }

    private bool checkNeedJumpToCatchDropBall() {
        // Only considered 0.85 s or more after the shot.
        if(Time.time - _startTime < 0.85f) {
            return false;
        }
        Vector3 velocity = Vector3.ProjectOnPlane(_ballRig.velocity, Vector3.up);
        Vector3 vv = _ballTrans.position - _myTrans.position;
        vv.y = 0;
        float xzDis = vv.magnitude;
        float yDis = _ballTrans.position.y - _myTrans.position.y - _keeperTall;

        // Ball almost directly overhead (within 0.35 horizontally), 0 to 1 above the keeper's
        // head, and moving horizontally no faster than the keeper can run.
        bool need = xzDis <= 0.35f && yDis <= 1 && yDis > 0 && velocity.magnitude <= maxRunSpd;
            
        if (need)
        {
            Vector3 jumpVel = _myRig.velocity;
            jumpVel = jumpVel* 0.3f;
            // getJumpSpd(0.5, 0.35) gives (0.35 + 1.375) / 0.5 = 3.45. The cap is 0.8 *
            // maxJumpSpd, which is 4 by default.
            jumpVel.y = getJumpSpd(0.5f, xzDis) * 1f; 
            if(jumpVel.y > maxJumpSpd * 0.8f) {
                jumpVel.y = maxJumpSpd * 0.8f;
            }
            // The body is lifted 0.05 before the velocity is set. jump, fly and checkNeedMoveBack
            // do the same before a take-off.
            _myRig.MovePosition(_myTrans.position + Vector3.up * 0.05f);
            _myRig.velocity = jumpVel;
            setAI<KeeperJumpUpAI>();
            return true;
        }
        return false;
    }
    
    private bool checkNeedReactNow()
    {
        if(reactDelay * reactMultipiler <= 0) {
            return false;
        }
        // vv points from the ball to the keeper with y zeroed. A positive dot with the ball's
        // velocity means the ball is approaching horizontally.
        Vector3 vv = _myTrans.position - _ballTrans.position;
        vv.y = 0;
        float xzDis = vv.magnitude;
        bool inDanger = _isBallInDangerTrigger;

        float yDis = _collidePlanePoint.pos.y - (_myTrans.position.y + _keeperTall);
        float disInFlyAxies = getBallToMeFlyAxiesDis(_collidePlanePoint.pos);
        float ballVelXZ = Vector3.ProjectOnPlane(_ballRig.velocity, Vector3.up).magnitude;
        float dotValue = Vector3.Dot(vv, _ballRig.velocity);
        

        // Instant save: inside the first max(reactDelay, 0.15) s, the ball is dangerous, within 4
        // horizontally, crossing within 0.255 s, and faster than maxRunSpd.
        if (dotValue > 0 && Time.time - _startTime <= Mathf.Max(reactDelay, 0.15f) && inDanger && xzDis < 4 && _collidePlanePoint.reachTime <= 0.255f && ballVelXZ > maxRunSpd) {
            // && binds before ||, so upBall holds when the crossing point is above head height, or
            // when it is within 0.5 below head height and the ball rises faster than 4.
            bool upBall = yDis >= -0.5f && _ballRig.velocity.y > 4 || yDis > 0;
            if (disInFlyAxies < 1 && upBall) {
                // Sideways speed is the offset over the reach time, capped at 0.55 and signed
                // toward the crossing point. An offset of 0.2 over 0.2 s gives 1, which is capped
                // to 0.55.
                float right = Mathf.Min(0.55f, disInFlyAxies / _collidePlanePoint.reachTime) * (_collidePlanePoint.pos.x > _myTrans.position.x ? 1 : -1);

                KeeperSaveBackAI saveBackAI = setAI<KeeperSaveBackAI>();
                saveBackAI.startVel = new Vector3(right, UnityEngine.Random.Range(maxJumpSpd * 0.65f, maxJumpSpd * 1f), 0);
                return true;
            }

            // A low ball with a sideways offset under 1.7 gets the low save instead.
            if(disInFlyAxies < 1.7f && !upBall) {
                setAI<KeeperSaveLowAI>();
                return true;
            }
        }
        return false;
    }

    private bool checkNeedJumpOrFly()
    {
        BallDropPoint dropPoint = _collidePlanePoint;
        // A non-positive reachTime means there is no approaching crossing point, so there is
        // nothing to jump for.
        if (dropPoint.reachTime <= 0) {
            return false;
        }

        Vector3 dis = (dropPoint.pos) - _myTrans.position;
        Vector3 xzDis = dis;
        xzDis.y = 0;
        float disValue = xzDis.magnitude;
        Vector3 disVector = _ballTrans.position - this._myTrans.position;

        disVector.y = 0;
        float realDis = disVector.magnitude;
        float yDis = (dropPoint.pos.y - _myTrans.position.y) - _keeperTall;
        // Speed the keeper would need to reach the crossing point in time. For example, 2 units in
        // 0.25 s needs 8, which is above maxRunSpd 4, so the keeper dives instead of jumping.
        float spd = disValue / dropPoint.reachTime;
        float mySpd = Mathf.Min(spd, maxRunSpd);
        bool upBall = yDis >= 1.5f;
        //跳起高度
        bool yNeedJump = yDis > 0.15f;
        //球在危险区
        bool dril = _isBallInDangerTrigger;
        //在在球的身后
        bool behindBall = _myTrans.position.z > this._ballTrans.position.z;
        //在普通速度内能跑到
        bool normalSpdCanReach = spd <= maxRunSpd;
        //快要跑到且快要到
        bool farOk = disValue < 3 && dropPoint.reachTime < 0.3f;
        // Crossing point already within 60% of the combined ball and keeper radii, so no dive is
        // needed.
        bool farDisOk = (disValue <= (this.ballRadius + this.keeperRadis) * 0.6f);
        bool needClose = realDis <= 7.5f;
        bool yAboveKeeper = yDis >= 0;
        Vector3 ballToXZ = (this._doorTrans.position - _ballTrans.position).normalized;
        bool ballFast = _ballRig.velocity.magnitude > maxRunSpd * 0.6f;

        float disInFlyAxies = getBallToMeFlyAxiesDis(dropPoint.pos);
        //太近判定为沿Z轴飞
        bool closeFly = disInFlyAxies < 0.4f && !yAboveKeeper;
        // A reaction needs all of these: ball within 7.5, keeper still in front of the ball,
        // crossing below 1.5 above head, crossing within 3 units and 0.3 s, dangerous line, ball
        // faster than 0.6 * maxRunSpd, and not a near-straight-on low ball.
        bool needFly = needClose && behindBall && !upBall && farOk && dril && ballFast && !closeFly;

        // Dive when running is too slow. Jump when the point is at or above head height and
        // reachable at run speed.
        if (!normalSpdCanReach && needFly && !farDisOk) {
            fly(dropPoint.reachTime, yDis, dropPoint.pos);
            return true;
        }

        if (yAboveKeeper && needFly && normalSpdCanReach) {
            jump(dropPoint.reachTime, yDis, dropPoint.pos);
            return true;
        }

        return false;
    }

    private bool checkNeedMoveToCollidePoint()
    {
        bool dril = _isBallInDangerTrigger;
        bool twForward = _myTrans.position.z > this._ballTrans.position.z;
        BallDropPoint dropPoint = _collidePlanePoint;
        // Used when the keeper is still in front of the ball and the ball is dangerous and
        // approaching. This check returns true even when it only turns to face the ball.
        if (twForward && dropPoint.reachTime > 0 && dril )
        {
            Vector3 disVector = dropPoint.pos - this._myTrans.position;
            
            Vector3 xzDisVector = disVector;
            xzDisVector.y = 0;

            float xzDis = xzDisVector.magnitude;
            float yDis = (dropPoint.pos.y - _myTrans.position.y) - _keeperTall;

            // Uses 2.5 times the speed strictly needed, capped at maxRunSpd. For example, 1 unit
            // in 0.5 s gives 5, which is capped to 4.
            float spd = xzDis / dropPoint.reachTime * 2.5f;

            float mySpd = Mathf.Min(spd, maxRunSpd);

            if (xzDis >= 0.25f && mySpd > 0.3f)
            {
                Vector3 movePos = dropPoint.pos;
                // The target is kept at least 0.5 in front of the goal line. The same clamp
                // appears in the other move targets.
                if(movePos.z > GameConfig.doorPos.z - 0.5f)
                {
                    movePos.z = GameConfig.doorPos.z - 0.5f;
                }
                moveComp.moveUpdate(movePos, mySpd, 0, ArriveMoveEnum.IMMDIATELY_STOP, false);
            }
            else {
                moveComp.looAtTarget(_ballTrans.position, 20);
            }
            return true;
        }
        return false;
    }

    private void calBallReachPlanePos()
    {
        Vector3 ballToXZ = (this._doorTrans.position - _ballTrans.position).normalized;
        // The plane faces -z and passes through the keeper. Its hit point along the ball's
        // straight velocity line gives the x and the base height.
        _plane.SetNormalAndPosition(Vector3.back, _myTrans.position);
        // A ball at rest has no crossing, which is marked with reachTime -1.
        if (_ballRig.velocity.sqrMagnitude == 0)
        {
            _collidePlanePoint.pos = _ballTrans.position;
            _collidePlanePoint.reachTime = -1;
            return;
        }
        Vector3 fowardVel = _ballRig.velocity;

        _collidePointRay.direction = fowardVel;
        _collidePointRay.origin = _ballTrans.position;
        float rayHitTime = -1;

        // Ray normalises its direction, so rayHitTime is a distance along the flight line, not a
        // time. It is only used to place hitPos.
        _plane.Raycast(_collidePointRay, out rayHitTime);
        Vector3 hitPos = _collidePointRay.GetPoint(rayHitTime);

        // A ball level with or past the keeper also gets reachTime -1.
        if (_ballTrans.position.z >= _myTrans.position.z)
        {
            _collidePlanePoint.pos = _ballTrans.position;
            _collidePlanePoint.reachTime = -1;
            return;
        }
        //用重力来计算直线z轴方向上的命中时间 z=v0t s=1/2at2 s = distance*cos  
        Vector3 dis = _myTrans.position - _ballTrans.position;
        dis.y = 0;
        // This is the component of the ball's velocity toward the keeper. If the ball moves away,
        // it is negative, and so is reachTime.
        float cos = Vector3.Dot(fowardVel, dis.normalized);
        float reachTime = dis.magnitude / cos;
        // The gravity drop over the reach time is added to the straight-line height. For example,
        // 10 units at 20 toward the keeper gives t = 0.5, and with a realGravity of 9.8 the drop
        // is 0.5 * -9.8 * 0.25 = -1.225.
        float yPosA = 0.5f * -_ballCom.realGravity * reachTime * reachTime;
        hitPos.y += yPosA;
        // The predicted centre is kept at least one ball radius above y = 0.
        if(hitPos.y < ballRadius) {
            hitPos.y = ballRadius;
        }

        _collidePlanePoint.pos = hitPos;
        _collidePlanePoint.reachTime = reachTime;

        if(Application.isEditor) {
            Debug.DrawLine(_myTrans.position, _collidePlanePoint.pos, Color.red);
        }
    }

    /// <summary>
    /// 获取球的真实速度
    /// </summary>
    private Vector3 getRealBallVelWithSpin() {
        return _ballRig.velocity + _ballCom.deltaVel / _ballCom.deltaTime;
    }
    
    private bool checkNeedMoveToBall()
    {
        Vector3 ballPos = _ballTrans.position;

        // Only acts while the ball is inside the box around the goal: x within 19 of the door, and
        // z from 15 in front of the door to 1 behind it (exclusive).
        if (!isInGoalArea(ballPos)) {
            return false;
        }

        Vector3 dis = ballPos - _myTrans.position;
        dis.y = 0;
        float disValue = dis.magnitude;

        // During a dribble, a ball within 5 is left to the other checks.
        if(disValue < 5  && GameSession.instance.isDribble) {
            return false;
        }

        // A ball behind the keeper is chased directly, with a 0.2 stop radius and no goal-line
        // clamp.
        if (ballPos.z > _myTrans.position.z)
        {
            moveComp.moveUpdate(ballPos, maxRunSpd, 0.2f, ArriveMoveEnum.IMMDIATELY_STOP, false);
            return true;
        }

        // The stop radius is 5 while dribbling and 0.2 otherwise.
        float runMinDis = GameSession.instance.isDribble ? 5 : 0.2f;

        Vector3 movePos2 = ballPos;
        if(movePos2.z > GameConfig.doorPos.z - 0.5f)
        {
            movePos2.z = GameConfig.doorPos.z - 0.5f;
        }

        // After the keeper has been hit, it chases the ball when the ball is within 12.
        if(GameSession.instance.hitKeeper && disValue < 12) {
            moveComp.moveUpdate(movePos2, maxRunSpd, runMinDis, ArriveMoveEnum.IMMDIATELY_STOP, false);
            return true;
        }

        BallDropPoint dropPoint = _collidePlanePoint;
        Vector3 fowardVel = Vector3.ProjectOnPlane(_ballRig.velocity, Vector3.up);

        float needCloseDis = GameSession.instance.isDribble ? 16 : 8;

        // Otherwise it chases a slow ball (horizontal speed under maxRunSpd) within 8, or within
        // 16 while dribbling.
        if (disValue < needCloseDis && fowardVel.magnitude < maxRunSpd )
        {
            moveComp.moveUpdate(movePos2, maxRunSpd, runMinDis, ArriveMoveEnum.IMMDIATELY_STOP, false);
            return true;
        }

        return false;
    }

    private bool checkNeedMoveBack() {
        BallDropPoint dropPoint = _collidePlanePoint;
        float yDis = (dropPoint.pos.y - _myTrans.position.y) - _keeperTall;

        Vector3 moveVec = _ballTrans.position - _myTrans.position;
        moveVec.y = 0;

        Vector3 ballVel = _ballRig.velocity;
        ballVel.y = 0;
        // Only balls moving toward the goal (+z) can trigger a backward jump or retreat.
        if(ballVel.z < 0) {
            return false;
        }

        // The two jump windows are head height plus 0.65 to 1.1, or head height plus 0 to 1.3 when
        // the ball is within 1.5 of the goal line.
        bool jumpHigh = yDis > 0.65f && yDis < 1.1f;

        bool jumpGround = yDis >= 0 && GameConfig.doorPos.z - _ballTrans.position.z < 1.5f && yDis < 1.3f;

        if (_myTrans.position.z > _ballTrans.position.z && Vector3.Magnitude(moveVec) < 2) {

            Vector3 jumpPos = _ballTrans.position;
            if (jumpHigh || jumpGround)
            {
               
                if(GameConfig.doorPos.z - _ballTrans.position.z < 3 || ballVel.magnitude >= maxRunSpd * 1)
                {
                    // This is the sine of the ball's climb angle. Under 0.3, the ball is not
                    // rising steeply.
                    float deltaPI = Vector3.Dot(_ballRig.velocity.normalized, Vector3.up);
                    if (deltaPI < 0.3f)
                    {
                        Vector3 startVel = Vector3.zero;
                        // Worked case: reachTime 0.3 and yDis 0.8 give (0.8 + 0.495) / 0.3 ≈ 4.32,
                        // times 1.5 ≈ 6.5. That is at least 6, so a random value from 5 to 6 is
                        // used. The floor is 0.5 * maxJumpSpd.
                        startVel.y = getJumpSpd(dropPoint.reachTime, yDis) * 1.5f;
                        if (startVel.y >= 6) {
                            startVel.y = UnityEngine.Random.Range(5f, 6f);
                        }
                        if (startVel.y < maxJumpSpd * 0.5f) {
                            startVel.y = maxJumpSpd * 0.5f;
                        }
                        _myRig.MovePosition(_myTrans.position + Vector3.up * 0.05f);
                        KeeperJumpBackAI jumpBackAI = setAI<KeeperJumpBackAI>();
                        jumpBackAI.startVel = startVel;
                        return true;
                    }
                }
            }
        }

        // Retreat for a ball that will pass more than 1 above the keeper's head. The keeper must
        // be in front of the ball, the ball must move toward the goal faster than 0.1, the keeper
        // must be at least 0.8 from the line, and more than 0.2 s must have passed since the shot.
        if (yDis > 1) {
                if (_myTrans.position.z > _ballTrans.position.z && ballVel.z > 0.1f) {
                if (GameConfig.doorPos.z - _myTrans.position.z >= 0.8f && Time.time - _startTime > 0.2f) {
                    _moveBackPlane.SetNormalAndPosition(Vector3.back, GameConfig.doorPos);
                    _moveBackRay.origin = _ballTrans.position;
                    _moveBackRay.direction = _ballRig.velocity;

                    float rayHitTime = -1;
                    // The target is the point where the ball's straight flight line meets the
                    // goal-line plane, clamped 0.5 in front of the line.
                    _moveBackPlane.Raycast(_moveBackRay, out rayHitTime);
                    Vector3 hitPos = _moveBackRay.GetPoint(rayHitTime);
                    if(hitPos.z > GameConfig.doorPos.z - 0.5f)
                    {
                        hitPos.z = GameConfig.doorPos.z - 0.5f;
                    }
                    moveComp.moveUpdate(hitPos, maxRunSpd, 0, ArriveMoveEnum.IMMDIATELY_STOP, false);
                    return true;
                }
            }
        }
        return false;
    }

    private bool checkNeedRunPosition() {

        //防止球太远时开始跑站位会出问题
        if(GameConfig.doorPos.z - _ballTrans.position.z > 18) {
            return false;
        }

        // Corner-camera levels skip positioning, so the corner-ball check can run.
        if (_levelData.isCornorCam)
        {
            return false;
        }
        Vector3 standPoint = getStandPoint();
        moveComp.moveUpdate(standPoint, maxRunSpd, 0.25f, ArriveMoveEnum.PRE_DECELERATE, true);

        // The keeper faces the ball when it is slow (below a third of maxRunSpd) or within 0.5 of
        // the stand point. Otherwise it faces where it is running.
        if(_myRig.velocity.magnitude < maxRunSpd / 3f || Vector3.Distance(_myTrans.position, standPoint) <= 0.5f)
        {
            towardTarget(_ball);
        }
        else { 
            towardPos(standPoint);
        }
        return true;
    }

    /// <summary>
    /// Returns a point on the line from the ball through a door point that is shifted sideways, at
    /// the keeper's current distance from the door. The shift grows with the ball's angle: 0 for a
    /// ball straight in front, and 45° gives 0.5 * 3.9 = 1.95 toward the ball's side (times ratio).
    /// </summary>
    public Vector3 getStandPoint(float ratio = 1) {
        Vector3 door = GameConfig.doorPos;
        door.y = 0;
        Vector3 ballPos = _ballTrans.position;
        ballPos.y = 0;
        Vector3 doorToballDir = door - ballPos;
        doorToballDir.y = 0;
        doorToballDir = doorToballDir.normalized;
        //球门到自己的距离
        float realA = Vector3.Distance(door, _myTrans.position);
        float angle = Vector3.Angle(Vector3.forward, doorToballDir);
        float angleRatio = angle / (90);

        float cost = angleRatio * ratio * 3.9f;
        Vector3 kaipingPos = door;
        kaipingPos.x += ballPos.x < door.x ? -cost : cost;

        // doorToballDir points from the ball to the door, so stepping along its negative moves out
        // toward the ball.
        Vector3 realKaipingPos = kaipingPos + -doorToballDir * realA;

        // This clamp uses the door transform, not GameConfig.doorPos.
        if (realKaipingPos.z > _doorTrans.position.z - 0.5f) {
            realKaipingPos.z = _doorTrans.position.z - 0.5f;
        }

        realKaipingPos.y = 0;
        return realKaipingPos;
    }

    private void jump(float reachTime, float delatY, Vector3 collidePoint)
    {
        // The crossing point is first shifted sideways for spin. All later distances use the
        // shifted point.
        collidePoint = getRealCollidePointBySpin(collidePoint, reachTime);

        float disToX = getBallToMeFlyAxiesDis(collidePoint);
        //计算出从跑这个距离所需要的最小速度
        float runToCollideNeedSpd = disToX / reachTime;
        // Horizontal speed is the sideways offset over the reach time, capped at maxJumpSpd, and
        // aimed at the crossing point in xz.
        float maxRunToSpd = Mathf.Min(maxJumpSpd, runToCollideNeedSpd);

        float disInFlyAxies = getBallToMeFlyAxiesDis(collidePoint);

        Vector3 ballXZArrowMoveAxiesVel = _ballRig.velocity;
        ballXZArrowMoveAxiesVel.y = 0;

        Vector3 disVector = collidePoint - _myTrans.position;
        Vector3 disV = disVector;
        disV.y = 0;
        Vector3 xzDir = disV.normalized;
        Vector3 moveVel = xzDir * maxRunToSpd;

        moveVel.y = getJumpSpd(reachTime, delatY);

        // This compares the absolute crossing height against _keeperTall + 1, and also needs more
        // than 0.1 s left.
        bool inBox = _collidePlanePoint.pos.y  < _keeperTall + 1 && reachTime > 0.1f;

        if (inBox) {
            if(ballXZArrowMoveAxiesVel.sqrMagnitude > 1) {
                // The keeper turns to face against the ball's horizontal travel, if that travel is
                // faster than 1.
                _myTrans.forward = -ballXZArrowMoveAxiesVel.normalized;
            }

            if(moveVel.y > 5) {
                moveVel.y = 5;
            }
            _myRig.MovePosition(_myTrans.position + Vector3.up * 0.05f);
            _myRig.velocity = moveVel;
            KeeperJumpUpAI jumpUpAI = setAI<KeeperJumpUpAI>();
        }
        else if (_collidePlanePoint.pos.y > _keeperTall && _collidePlanePoint.pos.y < _keeperTall + 2.5f)
        {
           // Frees Z rotation in place of Y for the backward jump.
           _myRig.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

            // Most horizontal drift is removed and lift is boosted by half. The vertical speed is
            // then kept between 0.5 * maxJumpSpd and 6, with anything above 6 replaced by a random
            // 5 to 6.
            moveVel.x *= 0.3f;
            moveVel.z *= 0.3f;
            moveVel.y *= 1.5f;

            if(moveVel.y < maxJumpSpd * 0.5f) {
                moveVel.y = maxJumpSpd * 0.5f;
            }
            if (moveVel.y >= 6) {
                if(moveVel.y > 6) {
                    moveVel.y = UnityEngine.Random.Range(5f, 6f);
                }
            }
            _myRig.MovePosition(_myTrans.position + Vector3.up * 0.05f);
            // The velocity is not set here; it is passed to the jump-back AI as startVel. If
            // neither height band matches, nothing happens, yet the caller still returns true.
            KeeperJumpBackAI jumpAI = setAI<KeeperJumpBackAI>();
            jumpAI.startVel = moveVel;
        }
    }

    private void fly(float reachTime, float delatY, Vector3 collidePoint)
    {
        collidePoint = getRealCollidePointBySpin(collidePoint, reachTime);

        // The keeper faces -z, toward the incoming ball, before the dive.
        _myTrans.rotation = Quaternion.LookRotation(Vector3.back);
        float disToX = getBallToMeFlyAxiesDis(collidePoint);

        //计算出从跑这个距离所需要的最小速度
        float runToCollideNeedSpd = disToX / reachTime;
        float maxRunToSpd = Mathf.Min(maxJumpSpd, runToCollideNeedSpd);

        Vector3 disVector = collidePoint - _myTrans.position;
        Vector3 disXZV = disVector;
        disXZV.y = 0;
        Vector3 xzDir = disXZV.normalized;

        float ratio = 0.7f;
        float deltaYDis = (_keeperTall - collidePoint.y) * 0.5f;
        if (deltaYDis < 0) {
            deltaYDis = 0;
        }
        // For a wide dive, the horizontal speed is reduced by half the amount that the point lies
        // below the keeper's height. For example, with tall 1.8, point y 0.6 and offset 2: (2 -
        // 0.6) / 2 = 0.7.
        if(disToX > _keeperTall) {
            ratio = (disToX - deltaYDis) / disToX;
        }

        Vector3 bv = _myRig.velocity;
        Vector3 moveVel = xzDir * maxRunToSpd * ratio;
        // Lift is only added for points above head height. It is 1.25 times the ballistic speed,
        // capped at 0.8 * maxJumpSpd.
        if(delatY > 0) {
            moveVel.y = getJumpSpd(reachTime, delatY) * 1.25f;
        }

        if(moveVel.y > maxJumpSpd * 0.8f) {
            moveVel.y = maxJumpSpd * 0.8f;
        }
        // Forward motion toward the goal is cut to a fifth.
        if(moveVel.z > 0) {
            moveVel.z /= 5;
        }
        _myRig.MovePosition(_myTrans.position + Vector3.up * 0.05f);
        _myRig.velocity = moveVel;

        Vector3 dis = collidePoint - _myTrans.position;
        dis.y = 0;
        float disValue = dis.magnitude;

        //太低了不飞了，跑过去捞球
        float disAxies = getBallToMeFlyAxiesDis(collidePoint);
        // A ground ball (more than 1.25 below head) that is close sideways, reached from a near
        // standstill (pre-dive speed at most maxRunSpd / 3), switches to the low save. The dive
        // velocity set above has already been applied.
        if (delatY < -1.25f && disAxies < 1.7f
            && bv.magnitude <= maxRunSpd / 3)
        {
            setAI<KeeperSaveLowAI>();
            return;
        }

        Vector3 ballXZArrowMoveAxiesVel = _ballRig.velocity;
        ballXZArrowMoveAxiesVel.y = 0;

        _myRig.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        Vector3 flyVec = Vector3.ProjectOnPlane(moveVel, Vector3.up);

        Vector3 dir = xzDir;
        // Spin about z is scaled down for late reach times and high points. It is then clamped to
        // the range 1 to 1.85 and signed against the sideways direction. For example, reachTime
        // 0.25 gives 1/0.25 = 4, which is clamped to 1.
        float ratioTime = Mathf.Clamp(1 / (0.5f - reachTime), 0, 1);
        float ratioHeight = Mathf.Clamp(1 / (collidePoint.y / 2), 0, 1);

        float maxAV = 1.85f;
        float av = maxAV * ratioTime * ratioHeight;
        av = Mathf.Clamp(av, 1, maxAV);
        av *= moveVel.x > 0 ? -1 : 1;

        // Low points spin harder. At y = 0.5, av is multiplied by 3 - 0.5 = 2.5.
        if (collidePoint.y < 1) {
            av *= 1 - collidePoint.y + 2;
        }
            
        Vector3 flyAngularSpeed = new Vector3(0, 0, av);
        _myRig.angularVelocity = flyAngularSpeed;

        if (delatY < -0.5f && disAxies > 0.5f)
        {
            KeeperFlyLowAI flyLow = setAI<KeeperFlyLowAI>();
            flyLow.ballToMeAxiesDis = disAxies;
            return;
        }

        // runToCollideNeedSpd * reachTime equals disToX, so this means a sideways offset between
        // 1.5 and 3.3 for a point more than 0.5 above head.
        if (runToCollideNeedSpd * reachTime < 3.3f && delatY > 0.5f && disAxies > 1.5f)
        {
            setAI<KeeperFlyHighAI>();
            return;
        }

        setAI<KeeperFlyMiddleAI>();
    }

    private Vector3 getRealCollidePointBySpin(Vector3 collidePoint, float reachTime) {
        // The x part of the ball's per-step velocity change, used as a sideways acceleration. The
        // offset is 0.5 * a * (0.9 t)², clamped to ±0.5. For example, a = 4 and t = 0.5 give 0.5 *
        // 4 * 0.2025 = 0.405.
        Vector3 deltaSpd = _ballCom.deltaVel / _ballCom.deltaTime;
        float deltaDir = Vector3.Dot(deltaSpd, Vector3.right);

        float spinT = reachTime * 0.9f;
        float realDelay = 0.5f * deltaDir * spinT * spinT;

        realDelay = Mathf.Clamp(realDelay, -0.5f, 0.5f);

        return collidePoint + Vector3.right * realDelay;
    }

    /// <summary>
    /// Absolute x offset from the keeper: the distance along the sideways dive axis.
    /// </summary>
    private float getBallToMeFlyAxiesDis(Vector3 collidePoint) {
        Vector3 flyAxiesDis = collidePoint - _myTrans.position;
        float x = flyAxiesDis.x;
        if (x < 0)
        {
            x *= -1;
        }
        return x;
    }

    /// <summary>
    /// Initial upward speed v such that v·t − 5.5·t² = dis, under a gravity of 11. For example, t =
    /// 0.5 and dis = 1 give (1 + 1.375) / 0.5 = 4.75. t must not be zero.
    /// </summary>
    private float getJumpSpd(float t, float dis)
    {
        float g = -11f;//重力使用11

        float y = (dis - 0.5f * g * t * t) / t;
        return y;
    }

    private bool isInGoalArea(Vector3 pos)
    {
        float gMic = GameConfig.doorPos.z - 15;
        float gMax = GameConfig.doorPos.z + 1;
        float xMic = GameConfig.doorPos.x - 19; 
        float xMax = GameConfig.doorPos.x + 19;

        if (pos.x < xMax && pos.x > xMic && pos.z < gMax && pos.z > gMic)
        {
            return true;
        }

        return false;
    }

    private bool isBallInDangerTrigger
    {
        get
        {
            // Casts up to 35 units along the ball's velocity against the door danger trigger
            // layer. The result only counts when the ball moves more horizontally than vertically
            // (squared magnitudes are compared).
            _dangerTriggerRay.origin = _ballTrans.position;
            _dangerTriggerRay.direction = _ballRig.velocity;

            bool focusDanger = Physics.Raycast(_dangerTriggerRay, 35, doorDangerTriggerLayer);
            if(focusDanger) {
                Vector3 velVector = _ballRig.velocity;
                Vector3 upVector = Vector3.Project(velVector, Vector3.up);
                Vector3 xzVector = Vector3.ProjectOnPlane(velVector, Vector3.up);
                float upMV = upVector.sqrMagnitude;
                float xzMV = xzVector.sqrMagnitude;
                if(upMV < xzMV) {
                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// The ball uses the cached transform. rightNow is not passed on, so this always turns
    /// gradually.
    /// </summary>
    private void towardTarget(GameObject target, bool rightNow = false)
    {
        if (target == _ball)
        {
            towardPos(_ballTrans.position);
        }
        else
        {
            towardPos(target.transform.position);
        }
    }

    /// <summary>
    /// Keeps 98% of horizontal speed per call. Over ten frames, 0.98^10 ≈ 0.82 remains.
    /// </summary>
    private void decelarate()
    {
        Vector3 vel = _myRig.velocity;

        vel.x *= 0.98f;
        vel.z *= 0.98f;
        _myRig.velocity = vel;
    }

    private void towardPos(Vector3 target, bool rightNow = false)
    {
        // Turns only while grounded, so airborne dives keep their own rotation. Only yaw is set.
        if (GetComponent<APlayer>().ground)
        {
            var relative = target - _myTrans.position;
            relative.y = 0;
            if (relative.magnitude != 0)
            {
                Vector3 euler = Quaternion.LookRotation(relative).eulerAngles;
                euler.x = 0;
                euler.z = 0;
                if (!rightNow)
                {
                    // With a deltaTime of 1/60, each frame closes half the gap (30/60).
                    _myTrans.localRotation = Quaternion.Lerp(_myTrans.localRotation, Quaternion.Euler(euler),
                       Time.deltaTime * 30f);
                }
                else
                {
                    _myTrans.localRotation = Quaternion.Euler(euler);
                }
            }
        }
    }

    /// <summary>
    /// True unless some teammate is strictly closer to the ball. An empty team list gives true.
    /// </summary>
    private bool isNearestToBall
    {
        get
        {
            bool isNearest = true;
            float disSqr = (_myTrans.position - _ballTrans.position).sqrMagnitude;
            int num = GameSession.instance.teamMates.Count;
            for (int i = 0; i < num; i++)
            {
                float teamMateDisSqr = (GameSession.instance.teamMates[i].transform.position - _ballTrans.position).sqrMagnitude;

                if (teamMateDisSqr < disSqr)
                {
                    isNearest = false;
                    break;
                }
            }
            return isNearest;
        }
    }

    private void onHitBall(BallTrigger trigger, TouchPoint touchPoint) {
        // A hit is ignored if the keeper already holds, if the ball has moved less than 1, during
        // the react delay, just after a door hit (clamp(reactDelay * 0.3, 0.05, 0.35), which is
        // 0.075 s by default), or while dribbling.
        if (_hitBall) {
            return;
        }
        if (_ballCom.movedDis < 1) {
            return;
        }
        if (Time.time - _startTime < reactDelay) {
            return;
        }
        if (Time.time - GameSession.instance.hitDoorTime < Mathf.Clamp(reactDelay *0.3f, 0.05f, 0.35f)) {
            return;
        }
        if (GameSession.instance.isDribble) {
            return;
        }
        _hitBall = true;

        towardTarget(_ball, true);
        KeeperHoldBallAI holdAI = setAI<KeeperHoldBallAI>();
        holdAI.holdPoint = touchPoint;
    }

    /// <summary>
    /// The stay callback skips the movement and timing guards, so a ball resting on a trigger is
    /// caught even when onHitBall rejected it.
    /// </summary>
    private void onHitBallStay(BallTrigger trigger, TouchPoint touchPoint) {
        if (GameSession.instance.isDribble) {
            return;
        }
        if (_hitBall) {
            return;
        }
        _hitBall = true;
        towardTarget(_ball, true);
        KeeperHoldBallAI holdAI = setAI<KeeperHoldBallAI>();
        holdAI.holdPoint = touchPoint;
    }

    private void OnDestroy()
    {
        // Removes the same delegates that init added, from the current child triggers.
        BallTrigger[] triggers = GetComponentsInChildren<BallTrigger>();
        for (int i = 0; i < triggers.Length; i++)
        {
            triggers[i].onHitBallHandler.Remove(onHitBall);
            triggers[i].onHitBallStayHandler.Remove(onHitBallStay);
        }
    }

    private bool checkNeedRunForCornorBall()
    {
        if (GameSession.instance.isDribble) {
            return false;
        }

        // Targets the predictor's FIRST_HIGH drop point, but only when the ball arrives within 2.5
        // s and another teammate is closer to the ball.
        BallDropPoint dropPoint = _predict.getDropPoint(BallDropPointType.FIRST_HIGH);
        if (dropPoint.reachTime > 2.5f)
        {
            return false;
        }
        if (isNearestToBall)
        {
            return false;
        }


        Vector3 disVector = _myTrans.position - _ballTrans.position;
        disVector.y = 0;
        float disValue = disVector.magnitude;

        if (disValue > 15)
        {
            return false;
        }

        Vector3 dropDis = dropPoint.pos - _myTrans.position;
        dropDis.y = 0;
        float dropDisValue = dropDis.magnitude;

        if (dropDisValue > 15)
        {
            return false;
        }

        float spd = dropDisValue / dropPoint.reachTime;
        // The drop point must be reachable at full run speed within 1.5 s, which is 6 units at the
        // default speed.
        float time = dropDisValue / maxRunSpd;
        if(time > 1.5f) {
            return false;
        }
        float mySpd = maxRunSpd;

        // The target is moved 0.65 toward the goal, while staying at least 0.15 in front of the
        // goal line.
        dropPoint.pos.z += 0.65f;
        if (GameConfig.doorPos.z - dropPoint.pos.z < 0.15f)
        {
            dropPoint.pos.z = GameConfig.doorPos.z - 0.15f;
        }
        if (dropDisValue > 0.25f)
        {
            moveComp.moveUpdate(dropPoint.pos, mySpd, 0, ArriveMoveEnum.IMMDIATELY_STOP, false);

        }
        return true;
    }


    private float getReachBallTime(Vector3 fromPos, float spd)
    {
        Vector3 disVector = fromPos - _ballTrans.position;
        disVector.y = 0;
        float disValue = disVector.magnitude;
        float cosValue = spd + Vector3.Dot(_ballRig.velocity, disVector.normalized);
        float time = disValue / cosValue;
        return time;
    }
}
