/*
 * Drives one computer-controlled defender in a Unity ball game by choosing, each frame, whether to
 * keep its current behaviour or hand control to a more specific AI component. Start caches
 * components, randomises speed and slide-tackle ability, and registers onHitBallTrigger on the
 * player's BallTriggers; OnDestroy removes those registrations. Update runs a fixed chain of
 * checks, and the first one that returns true ends the frame, so earlier checks take priority over
 * later ones. Most actions switch behaviour through setAI<T>() and set _hitTrigger, which blocks
 * most further actions. The checks share GameSession.instance flags, the _startTime reaction clock
 * and the per-frame tackle point from calTaclePoint.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Derives from BaseAI, from which _door, _ball and setAI&lt;T&gt;() come; setAI&lt;T&gt;() returns
/// the newly active component so callers can configure it in the same statement.
/// </summary>
public class EnemeyPlayerAI : BaseAI
{
        /// <summary>
        /// The defender's own Rigidbody; its speed gates several tackles and the idle look-at in
        /// Update.
        /// </summary>
        private Rigidbody _rig;
        /// <summary>
        /// World-space collider height, measured once in Start and used as the reference for every
        /// "above the head" test.
        /// </summary>
        private float _playerTall;
        /// <summary>
        /// Time at which Start ran; every reaction window (0.25, 0.32, 0.35, 0.4, 0.85 and 2.2
        /// seconds) is measured from it.
        /// </summary>
        private float _startTime;

        /// <summary>
        /// Ball component of the shared ball, read for realGravity, startTime and movedDis.
        /// </summary>
        private Ball ballCom;
        private Transform _ballTrans;
        private Transform _myTrans;
        private Transform _doorTrans;
        private BasePlayer player;
        private Rigidbody _ballRig;
        /// <summary>
        /// Data for the current GameSession.level; isPass picks the end-of-round behaviour and
        /// isNormal enables the base-line save.
        /// </summary>
        private LevelData levelData;
        private PlayerMove moveComp;
        private Vector3 _startPos;
        private bool _avoidBall;
        /// <summary>
        /// Probability from 0 to 1, rolled once in Start, that this defender may ever perform the
        /// mid-field slide tackle.
        /// </summary>
        public float slideTackeRatio;
        private bool canSlideTacle;
        /// <summary>
        /// Movement helper used by chaseBall when this defender is not the one that should run
        /// straight at the ball.
        /// </summary>
        private ChaseBallControler _chaseControler;
        private float _lastChaseBallTime;
        private float _lastRunPositionTime;

        /// <summary>
        /// The default of 3 is overwritten in Start with 90 to 100 percent of the player's own
        /// maxSpd.
        /// </summary>
        public float maxSpd = 3;
        /// <summary>
        /// Base delay after _startTime during which the defender only turns toward the ball; see
        /// checkNeedReact for how it is scaled.
        /// </summary>
        public float reactTime = 0.1f;
        /// <summary>
        /// Seconds after GameSession.instance.hitDoorOrKeeperTime during which a still-moving ball
        /// is not handled by onHitBallTrigger.
        /// </summary>
        public float collideBallNoReactTime = 0.8f;
        public float reactTimeMultiper = 1;
        /// <summary>
        /// Plane and ray reused by calTaclePoint to find _taclePoint, the spot where the ball's
        /// flat path passes closest to the defender.
        /// </summary>
        private Plane _plane = new Plane();
        private Vector3 _taclePoint = Vector3.zero;
        private Ray tacleRay = new Ray();

        /// <summary>
        /// Distance in metres within which checkNeedChaseBall reacts; it is multiplied by 1.5 while
        /// dribbling, so the default 5 becomes 7.5.
        /// </summary>
        public float taclePassReactDis = 5f;
        /// <summary>
        /// Layer name; a flat raycast from the ball must hit this layer before the base-line save
        /// is attempted.
        /// </summary>
        private const string dangerTrigger = "doorDangerTrigger";
        /// <summary>
        /// Layer name raycast by isGoalSoon (6 units) and checkPassTooMuch (25 units) along the
        /// ball's velocity.
        /// </summary>
        private const string goalTrigger = "goalZone";
        /// <summary>
        /// Filled as a side effect of isGoalSoon with the goal-layer hit point and the seconds
        /// until the ball gets there; checkNeedFatalTacle reads it right after isGoalSoon returns
        /// true.
        /// </summary>
        private BallDropPoint _goalPoint = new BallDropPoint();
        /// <summary>
        /// Shared by isGoalSoon and checkPassTooMuch; each sets origin and direction before
        /// casting, so the reuse carries no state between them.
        /// </summary>
        private Ray ray = new Ray();
        /// <summary>
        /// Set to true whenever this defender commits to an action and never set back to false
        /// anywhere in this class, so once set it blocks the tackle, jump and hit-handling checks
        /// for the rest of this component's life.
        /// </summary>
        private bool _hitTrigger;
        /// <summary>
        /// Half the ball collider's x size; calBallReachPlanePos never predicts a contact height
        /// below it.
        /// </summary>
        private float ballRadius;

        #region 运动到回球点

        /// <summary>
        /// Result of calBallReachPlanePos; a reachTime of -1 means the ball is still or already
        /// level with or past the defender in z.
        /// </summary>
        private BallDropPoint _collidePlanePoint = new BallDropPoint();
        private Plane _plane2 = new Plane();
        private Ray _collidePointRay = new Ray();

        #endregion
        /// <summary>
        /// Caches references in the order later steps need them: maxSpd is randomised before it is
        /// passed to the chase controller, and InitEnemeyPlayerAbility runs before slideTackeRatio
        /// is rolled, so the roll uses the ratio as it stands after that call.
        /// </summary>
        protected virtual void Start()
        {
                _lastRunPositionTime = Time.time;
                moveComp = GetComponent<PlayerMove>();
                moveComp.rotateSpd = 25f;
                _myTrans = transform;
                _doorTrans = _door.transform;
                _ballTrans = _ball.transform;
                _ballRig = _ball.GetComponent<Rigidbody>();
                player = GetComponent<BasePlayer>();
                _startPos = _myTrans.position;
                // The same handler is added for first contact and for staying in contact, so a
                // ball resting inside a trigger is re-examined every physics step until
                // _hitTrigger stops it.
                BallTrigger[] arrs = player.triggers;
                for (int i = 0; i < arrs.Length; i++)
                {
                        arrs[i].onHitBallHandler.Add(onHitBallTrigger);
                        arrs[i].onHitBallStayHandler.Add(onHitBallTrigger);
                }
                _playerTall = GetComponent<Collider>().bounds.size.y;
                // Example: with player.maxSpd at 10, this defender runs at a random 9 to 10.
                maxSpd = player.maxSpd * UnityEngine.Random.Range(0.9f, 1f);
                player.disableAni = false;
                _rig = GetComponent<Rigidbody>();
                _startTime = Time.time;
                ballCom = _ball.GetComponent<Ball>();
                levelData = LevelManager.instance.getDataByLevel(GameSession.level);
                // Only yaw rotation stays free, so collisions cannot tip the defender over.
                _rig.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
                new InitEnemeyPlayerAbility().InitEnemeyPlayerAI(this);
                // For example, a ratio of 0.3 grants the ability about 30 percent of the time, and
                // a ratio of 1 or more always grants it.
                if (UnityEngine.Random.Range(0f,1f) <= slideTackeRatio)
                {
                        canSlideTacle = true;
                 }
                else
                {
                        canSlideTacle = false;
                }
                // Snapshot of the static avoid-ball buff; later changes to ShoesBuff.avoidBall do
                // not reach this defender.
                _avoidBall = ShoesBuff.avoidBall;
                _chaseControler = new ChaseBallControler();
                _chaseControler.init(GetComponent<APlayer>(), ballCom, maxSpd,RoleEnum.DEFENDER);
                ballRadius = _ball.GetComponent<Collider>().bounds.size.x / 2;
        }

        /// <summary>
        /// Priority chain: game-state exits come first, then close-range tackles, then the reaction
        /// delay, then dives, jumps and chasing; if nothing acts, the idle look-at at the end runs.
        /// </summary>
        void Update()
        {
                // Cleared every frame before any early return.
                player.keepAlert = false;
                if (checkIsGamePaused() == true)
                {
                        return;
                }
                if (checkIsGameEnd() == true)
                {
                        return;
                }
                if (checkPassTooMuch() == true)
                {
                        return;
                }
                if (checkNeedTacleWhenShot() == true)
                {
                        return;
                }
                // Computed here, after the shot-time tackle and before the checks below, because
                // checkNeedJump reads _taclePoint in the same frame.
                calTaclePoint();
                if (checkNeedFatalTacle() == true)
                {
                        return;
                }
                if (checkNeedTacleBall() == true)
                {
                        return;
                }
                if (checkNeedTaclePlayer() == true)
                {
                        return;
                }
                if (checkNeedSuddenRotate() == true)
                {
                        return;
                }
                if (checkNeedReact() == true)
                {
                        return;
                }
                if (checkNeedSlideTacleBall() == true)
                {
                        return;
                }
                if (checkNeedJump() == true)
                {
                        return;
                }
                if (checkNeedChaseBall() == true)
                {
                        return;
                }
                if (checkNeedRunPosition() == true)
                {
                        return;
                }
                // Idle fallback: a grounded defender that has not committed and moves slower than
                // about 0.32 m/s keeps turning to face the ball.
                if (_hitTrigger == false && player.ground == true)
                {
                        if (_rig.velocity.sqrMagnitude < 0.1f)
                        {
                                moveComp.looAtTarget(_ballTrans.position, 10f);
                        }
                }
        }

        private void calTaclePoint()
        {
                // The plane passes through the defender with its normal pointing against the
                // ball's flat motion, and the ray runs from the ball along that motion, so the hit
                // is the point on the ball's straight path level with the defender. Example:
                // defender at (0,0,0), ball at (3,0.5,-4) moving along +z gives the plane z = 0
                // and _taclePoint (3,0.5,0), keeping the ball's height.
                Vector3 ballVel = _ballRig.velocity;
                ballVel.y = 0;
                _plane.SetNormalAndPosition(-ballVel.normalized, _myTrans.position);
                tacleRay.origin = _ballTrans.position;
                tacleRay.direction = ballVel;
                float distance;
                _plane.Raycast(tacleRay, out distance);
                _taclePoint = tacleRay.GetPoint(distance);
        }

        private bool checkNeedReact()
        {
                // The window is halved after a door or player hit or when dontCatchBall is set,
                // and shrinks further once playerControlTime reaches 3. Example: reactTime 0.1,
                // multiplier 1, no flags and playerControlTime 4 give 0.1 / (4 - 2) = 0.05
                // seconds; at exactly 3 the divisor is 1 and nothing changes.
                float maxMultiper = 1;
                if (GameSession.instance.hitDoor == true || GameSession.instance.hitPlayer == true || GameSession.instance.dontCatchBall == true)
                {
                        maxMultiper = 0.5f;
                }
                float reactT = reactTime * reactTimeMultiper * maxMultiper;
                if (GameSession.instance.playerControlTime >= 3)
                {
                        reactT = reactT / (GameSession.instance.playerControlTime - 2);
                }
                // Returning true inside the window holds back every check after this one in
                // Update; the game-state checks and the tackles before it still run.
                if (Time.time - _startTime < reactT)
                {
                        if (_rig.velocity.sqrMagnitude < 1f && player.ground == true)
                        {
                                moveComp.looAtTarget(_ballTrans.position, 4f);
                        }
                        return true;
                }
                return false;
        }

        private bool checkIsGamePaused()
        {
                // Until GameSession.instance.shooted is set, control goes to EnemeyPlayerWaitAI.
                if (GameSession.instance.shooted == false)
                {
                        setAI<EnemeyPlayerWaitAI>();
                        return true;
                }
                return false;
        }

        private bool checkIsGameEnd()
        {
                // A win hands off to SetEnemeyAIWhenGoalCommand; a loss or a held ball ends in
                // PlayerRestAI when the level is passed and in EnemeyPlayerHappyAI otherwise.
                if (GameSession.instance.isWin == true)
                {
                        new SetEnemeyAIWhenGoalCommand().excute(this, levelData, player, _ballTrans);
                        return true;
                }
                else if (GameSession.instance.isLose == true || GameSession.instance.holded == true)
                {
                        if (levelData.isPass == true)
                        {
                                setAI<PlayerRestAI>();
                        }
                        else
                        {
                                setAI<EnemeyPlayerHappyAI>();
                        }
                        return true;
                }
                return false;
        }

        private bool checkNeedSlideTacleBall()
        {
                // The base-line save comes first and, when it acts, ends the frame without the
                // guards below.
                bool needSave = checkNeedSaveBallOnBaseLine();
                if (needSave == true)
                {
                        return true;
                }
                if (player.ground == false)
                {
                        return false;
                }
                if (_hitTrigger == true)
                {
                        return false;
                }
                Vector3 ballPos = _ballTrans.position;
                Vector3 playerPos = _myTrans.position;
                float allTime = Time.time - _startTime;
                Vector3 ballVel = _ballRig.velocity;
                ballVel.y = 0;
                // The mid-field slide is only considered once 0.32 seconds have passed since
                // _startTime.
                if (allTime < 0.32f)
                {
                        return false;
                }
                // GameSession.instance.middleSlideTacled limits this tackle to one per session
                // across all defenders.
                if (canSlideTacle == true && GameSession.instance.middleSlideTacled == false && GameSession.instance.shooted == true && player.ground == true)
                {
                        if (_ballTrans.position.y < 2)
                        {
                                // Requires running at least sqrt(0.8) times maxSpd, about 89
                                // percent.
                                if (_rig.velocity.sqrMagnitude >= maxSpd * maxSpd * 0.8f)
                                {
                                        Vector3 disVec = ballPos - playerPos;
                                        disVec.y = 0;
                                        float sqrtMag = disVec.sqrMagnitude;
                                        // Squared flat distance in (7, 12] means about 2.65 to
                                        // 3.46 m from the ball; the ball must also move faster
                                        // than about 1.41 times maxSpd, and no object in
                                        // GameStatus.instance.teamMates may be as close.
                                        if (sqrtMag > 7 && sqrtMag <= 12 && ballVel.sqrMagnitude > maxSpd * maxSpd * 2 && isMostNearBallThanFowards(sqrtMag) == true)
                                        {
                                                // An absolute cosine of at most 0.3 means the ball
                                                // crosses the defender's facing at roughly 72.5 to
                                                // 107.5 degrees, and cosAngle2 above 0 means the
                                                // ball is in front.
                                                float cosAngle1 = Vector3.Dot(getVecWithOutY(_ballRig.velocity).normalized, _myTrans.forward);
                                                float cosAngle2 = Vector3.Dot(disVec.normalized, _myTrans.forward);
                                                if (Mathf.Abs(cosAngle1) <= 0.3f && cosAngle2 > 0)
                                                {
                                                        // A ball lower than 1.25 is met with a full-speed
                                                        // slide; a higher one gets a flying tackle with half
                                                        // of maxSpd forward and 4.5 upward.
                                                        if (_ballTrans.position.y < 1.25f)
                                                        {
                                                                setAI<SlideTacleAI>().spdRatio = 1;
                                                        }
                                                        else
                                                        {
                                                                setAI<FlyTacleAI>().vel = base.transform.forward * maxSpd * 0.5f + Vector3.up * 4.5f;
                                                        }
                                                        _hitTrigger = true;
                                                        GameSession.instance.middleSlideTacled = true;
                                                        return true;
                                                }
                                        }
                                }
                        }
                }
                return false;
        }

        /// <summary>
        /// Compares squared flat distances; a tie counts as someone else being nearer, so it
        /// returns false, and an empty list returns true.
        /// </summary>
        private bool isMostNearBallThanFowards(float sqrtDisToBall)
        {
                for (int i = 0; i < GameStatus.instance.teamMates.Count;i++)
                {
                        Vector3 aa = _ballTrans.position - GameStatus.instance.teamMates[i].transform.position;
                        aa.y = 0;
                        float sqrt = aa.sqrMagnitude;
                        if (sqrt <= sqrtDisToBall)
                        {
                                return false;
                        }
                }
                return true;
        }

        /// <summary>
        /// Last-ditch tackle: the ball must be within 2.5 m, within 30 degrees of the defender's
        /// facing, ahead in world +z, and heading into the goal layer within 6 units.
        /// </summary>
        private bool checkNeedFatalTacle()
        {
                if (player.ground == false)
                {
                        return false;
                }
                if (_hitTrigger == true)
                {
                        return false;
                }
                Vector3 ballPos = _ballTrans.position;
                Vector3 playerPos = _myTrans.position;
                float disToBall = Vector3.Distance(ballPos, playerPos);
                Vector3 p2BallVec = ballPos - playerPos;
                p2BallVec.y = 0;
                float angle = Vector3.Angle(_myTrans.forward, p2BallVec);
                // isGoalSoon comes last in this condition, so _goalPoint is refreshed only when
                // the distance, angle and z tests have passed.
                if (disToBall < 2.5 && angle < 30 && p2BallVec.z > 0 && isGoalSoon == true)
                {
                        Vector3 ballVel = _ballRig.velocity;
                        ballVel.y = 0;
                        // Only balls moving between 4 and 7 m/s horizontally (squared 16 to 49)
                        // are tackled here.
                        if (ballVel.sqrMagnitude < 16)
                        {
                                return false;
                        }
                        if (ballVel.sqrMagnitude > 49)
                        {
                                return false;
                        }
                        // relativeSpd is how fast the defender gains on the ball along its own
                        // facing. Example: maxSpd 6 and the ball moving 5 m/s along that facing
                        // give 1 m/s, so 2 m takes 2 seconds; if the ball reaches the goal layer
                        // in 0.5 seconds the tackle fires. A ball outrunning the defender makes
                        // needTime negative, and a gain of exactly zero makes it infinite; both
                        // also fire.
                        float relativeSpd = maxSpd - Vector3.Dot(_ballRig.velocity, _myTrans.forward);
                        float needTime = disToBall / relativeSpd;
                        if (needTime < 0 || needTime >= _goalPoint.reachTime)
                        {
                                // A ground slide is used when the ball is under 1 m and no slide
                                // tackle has happened this session; otherwise a flying tackle is
                                // used if none has happened yet.
                                if (_ballTrans.position.y < 1 && GameSession.instance.slideTacled == false)
                                {
                                        setAI<SlideTacleAI>();
                                        _hitTrigger = true;
                                        return true;
                                }
                                else if (GameSession.instance.flyTacled == false)
                                {
                                        FlyTacleAI com = setAI<FlyTacleAI>();
                                        com.vel = base.transform.forward * maxSpd * 0.5f + Vector3.up * 4.5f;
                                        _hitTrigger = true;
                                        return true;
                                }
                        }
                }
                return false;
        }

        private bool checkNeedTacleBall()
        {
                if (player.ground == false)
                {
                        return false;
                }
                if (_hitTrigger == true)
                {
                        return false;
                }

                Vector3 ballPos = _ballTrans.position;
                Vector3 playerPos = _myTrans.position;
                // Open only during the first 0.35 seconds after _startTime, after the shot, and
                // while no defender has tackled the ball.
                bool canTackleBall = GameSession.instance.enemeyTacledBall == false && GameSession.instance.shooted == true && Time.time - _startTime < 0.35f;
                if (canTackleBall == true)
                {
                        Vector3 disVec = (ballPos - playerPos);
                        disVec.y = 0;
                        float sqrtDis = disVec.sqrMagnitude;
                        // Squared flat distance in (0.09, 5) means about 0.3 to 2.24 m, and the
                        // ball must move faster than 10 m/s.
                        if (sqrtDis > 0.09f && sqrtDis < 5)
                        {
                                if (_ballRig.velocity.sqrMagnitude > 10 * 10)
                                {
                                        Vector3 ballVec = _ballRig.velocity;
                                        ballVec.y = 0;
                                        ballVec = ballVec.normalized;
                                        // An absolute cosine of at least 0.7 puts the ball's path
                                        // within about 45.6 degrees of the defender's facing axis
                                        // in either direction; cosPlayerBallPos of at least 0.35
                                        // means the ball is heading toward the defender within
                                        // about 69.5 degrees.
                                        float cosPlayerBallVel = Vector3.Dot(ballVec, -_myTrans.forward.normalized);
                                        float cosPlayerBallPos = Vector3.Dot(ballVec, -disVec.normalized);
                                        if (Mathf.Abs(cosPlayerBallVel) >= 0.7f && cosPlayerBallPos >= 0.35f)
                                        {
                                                //太高了躲开
                                                if (ballPos.y < _playerTall * 1.2f)
                                                {
                                                        // Between 1.2 m and 1.2 times the defender's height
                                                        // the ball is dodged when the avoid buff is on and
                                                        // jump-tackled otherwise; below 1.2 m it is tackled
                                                        // on the ground.
                                                        if (ballPos.y > 1.2f && _avoidBall == true)
                                                        {
                                                                setAI<AvoidBallAI>();
                                                        }
                                                        else if(ballPos.y > 1.2f)
                                                        {
                                                                setAI<EnemeyPlayerJumpTacleAI>();
                                                        }
                                                        else
                                                        {
                                                                setAI<EnemeyPlayerTacleBallAI>();
                                                        }
                                                        _hitTrigger = true;
                                                }
                                                else if (cosPlayerBallPos > 0.85f && cosPlayerBallVel > 0.8f && ballPos.y < _playerTall * 1.65f)
                                                {
                                                        if (_avoidBall == true)
                                                        {
                                                                setAI<AvoidBallAI>();
                                                        }
                                                        else
                                                        {
                                                                EnemeyPlayerJumpAI c1 = setAI<EnemeyPlayerJumpAI>();
                                                                c1.needRotate = false;
                                                                c1.fromTime = Time.time;
                                                        }
                                                        _hitTrigger = true;
                                                }
                                                // Returns true once the angle test passes, even if
                                                // the ball is too high for either branch; that frame
                                                // then ends with no new AI and _hitTrigger
                                                // unchanged.
                                                return true;
                                        }
                                }
                        }
                }
                return false;
        }

        private bool checkNeedTaclePlayer()
        {
                if (player.ground == false)
                {
                        return false;
                }
                if (GameSession.instance.HoldingBallTeamMate == null)
                {
                        return false;
                }
                Vector3 ballPos = _ballTrans.position;
                Vector3 playerPos = _myTrans.position;
                float dis = Vector3.Distance(playerPos, ballPos);
                bool needTacleOwner = false;
                // Requires a dribble in progress, the ball within 1.45 m in 3D and lower than 1.6.
                if (dis <= 1.45 && _hitTrigger == false && GameSession.instance.isDribble && player.ground)
                {
                        if (_ballTrans.position.y < 1.6f)
                        {
                                Transform ownerTrans = GameSession.instance.HoldingBallTeamMate.transform;
                                DribbleAI com = ownerTrans.GetComponent<DribbleAI>();
                                Vector3 tF = ownerTrans.forward;
                                Vector3 disVec = _myTrans.position - ownerTrans.position;
                                // Order 0 means this defender is ranked first by
                                // GameStatus.instance.getNearBallEnemeyOrder, so only that
                                // defender tackles the dribbler.
                                int orderInNearestTalk = GameStatus.instance.getNearBallEnemeyOrder(gameObject);
                                float cosAngle1 = Vector3.Dot(_myTrans.forward, -disVec.normalized);
                                // The defender must face the dribbler within about 78.5 degrees,
                                // and the dribble must be no further than 0.3 through its
                                // progress.
                                if (cosAngle1 > 0.2f && orderInNearestTalk == 0 && com.dribbleProgress <= 0.3f)
                                {
                                        needTacleOwner = true;
                                }
                        }
                }
                if (needTacleOwner == true)
                {
                        setAI<EnemeyPlayerTaclePlayerlAI>();
                        _hitTrigger = true;
                        return true;
                }
                return false;
        }

        private bool checkNeedTacleWhenShot()
        {
                // Runs at shot time: not dribbling, grounded, uncommitted, a ball holder known,
                // running at least about 71 percent of maxSpd, and within 0.25 seconds of
                // _startTime.
                if (GameSession.instance.isDribble == true)
                {
                        return false;
                }
                if (player.ground == false)
                {
                        return false;
                }
                if (_hitTrigger == true)
                {
                        return false;
                }
                if (GameSession.instance.HoldingBallTeamMate == null)
                {
                        return false;
                }
                if (_rig.velocity.sqrMagnitude < maxSpd * maxSpd * 0.5f)
                {
                        return false;
                }
                if (Time.time - _startTime > 0.25f)
                {
                        return false;
                }
                Transform ownerTrans = GameSession.instance.HoldingBallTeamMate.transform;
                Vector3 ballPos = _ballTrans.position;
                Vector3 playerPos = _myTrans.position;
                float dis = Vector3.Distance(playerPos, ballPos);
                float dis2 = Vector3.Distance(_myTrans.position, ownerTrans.position);
                int orderInNearestTalk = GameStatus.instance.getNearBallEnemeyOrder(gameObject);
                Vector3 ballVel = _ballRig.velocity;
                ballVel.y = 0;
                // Slide branch: no slide yet this session, ball lower than 1.05, within 3.5 m of
                // the ball and 0.8 to 4.5 m from the holder, and ball flat speed above about 3.87
                // m/s.
                if (GameSession.instance.slideTacled == false && ballPos.y < 1.05f && (dis < 3.5 && dis2 >= 0.8 && dis2 <= 4.5) && ballVel.sqrMagnitude > 15f)
                {

                        Vector3 ballOwnerVec = ballPos - ownerTrans.position;
                        ballOwnerVec.y = 0;
                        Vector3 playerBallVec = playerPos - ballPos;
                        playerBallVec.y = 0;
                        float cos = Vector3.Dot(playerBallVec.normalized, _myTrans.forward);
                        float cos2 = Vector3.Dot(_myTrans.forward, (ballVel.normalized));
                        // cos at or below 0 means the ball is in front of or beside the defender;
                        // cos2 inside (-0.65, 0.65) means the ball's flat path crosses the
                        // defender's facing at about 49.5 to 130.5 degrees.
                        if (cos <= 0 && (cos2 < 0.65f && cos2 > -0.65f))
                        {
                                // Aims 1.5 m ahead of the ball along its flat path; if that spot
                                // is within 45 degrees of the facing, the defender snaps to face
                                // it before sliding and the session's single slide is used up.
                                Vector3 aa = ballPos + (ballVel.normalized * 1.5f);
                                Vector3 bb = aa - _myTrans.position;
                                bb.y = 0;
                                if (Mathf.Abs(Vector3.Angle(bb, _myTrans.forward)) <= 45)
                                {
                                        _myTrans.forward = bb.normalized;
                                        this.setAI<SlideTacleAI>();
                                        _hitTrigger = true;
                                        GameSession.instance.slideTacled = true;
                                        return true;
                                }
                        }
                }
                // Close-range branch for the defender ranked first, within 1.5 m of both the
                // holder and the ball.
                if (dis2 <= 1.5 && dis <= 1.5 && orderInNearestTalk == 0)
                {

                        Vector3 ballVec = _ballRig.velocity;
                        ballVec.y = 0;
                        ballVec = ballVec.normalized;
                        // A ball too slow to give a direction falls back to
                        // GameSession.instance.shootDir flattened.
                        if (ballVec.sqrMagnitude == 0)
                        {
                                ballVec = GameSession.instance.shootDir;
                                ballVec.y = 0;
                                ballVec = ballVec.normalized;
                        }
                        float cosPlayerBallVel = Vector3.Dot(ballVec, -_myTrans.forward.normalized);
                        // Tackles the holder when the ball's direction lies within about 53
                        // degrees of the defender's facing axis, either way.
                        if (Mathf.Abs(cosPlayerBallVel) >= 0.6f)
                        {
                                setAI<EnemeyPlayerTaclePlayerlAI>();
                                _hitTrigger = true;
                                return true;
                        }

                }
                return false;
        }

        private bool checkNeedSuddenRotate()
        {
                // Only early in a dribble: progress at most 0.2, at most one dribble counted, ball
                // lower than 1.6 and within 6 m.
                if (_hitTrigger == false && GameSession.instance.isDribble == true && player.ground)
                {
                        if (_ballTrans.position.y < 1.6f)
                        {
                                Vector3 changeNameVec = _ballTrans.position - _myTrans.position;
                                changeNameVec.y = 0;
                                Transform ownerTrans = GameSession.instance.HoldingBallTeamMate.transform;
                                DribbleAI dribleCom = ownerTrans.GetComponent<DribbleAI>();
                                // changeNameSqrt holds the plain flat distance, not a squared one,
                                // so the 6 and 1 limits below are metres.
                                float changeNameSqrt = changeNameVec.magnitude;
                                if (dribleCom != null && dribleCom.dribbleProgress <= 0.2f && changeNameSqrt < 6 && dribleCom.dribbleNum <= 1)
                                {
                                        int order = GameStatus.instance.getNearBallEnemeyOrder(gameObject);
                                        Vector3 wishedTargetPos = _ballTrans.position + (ownerTrans.forward * 5f);
                                        Vector3 wishedTargetVec = wishedTargetPos - _myTrans.position;// 5f是按惯性前进的位置
                                        wishedTargetVec.y = 0;
                                        float angleWithForwards = Vector3.Angle(wishedTargetVec, _myTrans.forward);
                                        // The defender turns when the predicted spot is more than
                                        // 45 degrees off its facing or the ball is within 1 m, and
                                        // only if it is ranked first; SuddenRotateAI receives the
                                        // facing as it is at that moment.
                                        if (angleWithForwards > 45 || changeNameSqrt <= 1)
                                        {
                                                if (order <= 0)
                                                {
                                                        SuddenRotateAI com = setAI<SuddenRotateAI>();
                                                        com.newDir = base.transform.forward;
                                                        _hitTrigger = true;
                                                        return true;
                                                }
                                        }
                                }
                        }
                }
                return false;
        }

        private bool checkNeedChaseBall()
        {
                if (player.ground == false)
                {
                        return false;
                }
                Vector3 playerPos = _myTrans.position;
                Vector3 ballPos = _ballTrans.position;
                Vector3 playerBallVec = playerPos - ballPos;
                playerBallVec.y = 0;
                float playerBallVecSqrt = playerBallVec.magnitude;
                int order = GameStatus.instance.getNearBallEnemeyOrder(gameObject);
                //最近的球员是自己
                if (order == 0)
                {
                        if (_ballRig.velocity.sqrMagnitude < 16)
                        {
                                chaseBall();
                                return true;
                        }
                }
                // With one defender or none in GameSession.instance.enemeys, that defender always
                // chases.
                if (GameSession.instance.enemeys.Count <= 1)
                {
                        chaseBall();
                        return true;
                }
                // Otherwise the ball must be within the reaction distance, or the attack must have
                // lasted long enough (playerControlTime above 1 or 2.2 seconds since _startTime).
                float reactOnSpd = GameSession.instance.isDribble == true ? taclePassReactDis * 1.5f : taclePassReactDis;
                bool passTooMuch = GameSession.instance.playerControlTime > 1 || Time.time - _startTime > 2.2f;
                if (!(playerBallVecSqrt <= reactOnSpd || passTooMuch == true))
                {
                        return false;
                }
                GameObject followTarget = GameStatus.instance.getFollowTarget(gameObject);
                // The defender whose follow target is the dribbling holder chases; otherwise only
                // the two defenders ranked 0 and 1 chase. chaseBall always returns true, so a
                // chasing defender ends the frame here.
                if (followTarget == GameSession.instance.HoldingBallTeamMate && GameSession.instance.isDribble == true)
                {
                        return chaseBall();
                }
                //否则判断Order
                if (order <= 1)
                {
                        return chaseBall();
                }
                return false;
        }

        private bool checkNeedSaveBallOnBaseLine()
        {
                if (player.ground == false)
                {
                        return false;
                }
                // Base-line save: only on normal levels, within 10 m of GameConfig.doorPos in z,
                // with the ball no higher than one metre above the defender's head and behind the
                // defender in z.
                if (levelData.isNormal == false)
                {
                        return false;
                }
                if (GameConfig.doorPos.z - _myTrans.position.z > 10)//防止粘球
                {
                        return false;
                }
                if (_ballTrans.position.y > _playerTall + 1)
                {
                        return false;
                }
                if (_ballTrans.position.z >= _myTrans.position.z)
                {
                        return false;
                }
                Vector3 ballVec = _ballRig.velocity; ballVec.y = 0;
                // The flat path of the ball must hit the danger layer within 100 units, otherwise
                // no save is tried.
                bool openArea = UnityEngine.Physics.Raycast(_ballTrans.position, ballVec, 100, 1 << UnityEngine.LayerMask.NameToLayer(dangerTrigger));
                if (openArea == false)
                {
                        return false;
                }
                // Fills _collidePlanePoint; the save needs the ball to reach the defender's z
                // plane in more than 0.1 and at most 0.45 seconds, so the -1 results are rejected
                // too.
                calBallReachPlanePos();
                if (_collidePlanePoint.reachTime <= 0.1f)
                {
                        return false;
                }
                if (_collidePlanePoint.reachTime > 0.45f)
                {
                        return false;
                }
                Vector3 needDisVec = _collidePlanePoint.pos - _myTrans.position;
                needDisVec.y = 0;
                if (Vector3.Angle(needDisVec, _myTrans.forward) > 30f)
                {
                        return false;
                }
                float needDis = needDisVec.magnitude;
                float canReachDis = maxSpd * _collidePlanePoint.reachTime;
                // A dive happens only for targets 1 to 3 m away that running cannot reach with a
                // 0.35 m margin. Example: maxSpd 5 and reachTime 0.3 cover 1.5 m; needDis 2.5
                // leaves 2.15, so the defender dives, with spdRatio 0.6 + 0.5 × 2.5 / 3 ≈ 1.02 for
                // a slide or a forward speed of about 0.83 × maxSpd for a flying tackle.
                if (needDis > 1 && needDis <= 3 && canReachDis <= needDis - 0.35f)//留0.35
                {
                        if (_collidePlanePoint.pos.y < 1.2f)
                        {
                                _myTrans.forward = needDisVec;
                                setAI<SlideTacleAI>().spdRatio = 0.6f + 0.5f * needDis / 3f;
                        }
                        else
                        {
                                setAI<FlyTacleAI>().vel = base.transform.forward * maxSpd * (0.5f + 0.4f * needDis / 3f) + Vector3.up * 4.5f;
                        }
                        return true;
                }
                return false;
        }

        private bool checkNeedRunPosition()
        {
               return false;
        }

        private bool checkNeedDefendDribble()
        {
                if (player.ground == true && GameSession.instance.isDribble && GameSession.instance.HoldingBallTeamMate != null)
                {
                        float disToBall = Vector3.Distance(_myTrans.position, _ballTrans.position);
                        GameObject followTarget = GameStatus.instance.getFollowTarget(gameObject);
                        if (followTarget == GameSession.instance.HoldingBallTeamMate && disToBall < 1.5f)
                        {
                                setAI<EnemeyPlayerTacleBallAI>();
                                _hitTrigger = true;
                                return true;
                        }
                }
                return false;
        }

        /// <summary>
        /// Flat distance test: within 18 m, or 20 m after a door or player hit or when
        /// dontCatchBall is set; overrides may change it.
        /// </summary>
        protected virtual bool isNearEnough
        {
                get
                {
                        Vector3 disVect = _ballTrans.position - _myTrans.position;
                        disVect.y = 0;
                        if (GameSession.instance.hitDoor == true || GameSession.instance.hitPlayer == true || GameSession.instance.dontCatchBall == true)
                        {
                                return disVect.magnitude < 20;
                        }
                        return disVect.magnitude < 18;
                }
        }

        #region 追球

        private bool chaseBall()
        {
                // When not dribbling, the defender ranked first runs straight at the ball only if
                // the first entry of GameStatus.instance.teamMates is at least as close; otherwise
                // the chase controller steers it as a defender.
                if (GameSession.instance.isDribble == false)
                {
                        float myDisSqrt = (_myTrans.position - _ballTrans.position).sqrMagnitude;
                        float teamMyDisSqrt = (GameStatus.instance.teamMates[0].position - _ballTrans.position).sqrMagnitude;
                        if (GameStatus.instance.getNearBallEnemeyOrder(gameObject) <= 0 && myDisSqrt >= teamMyDisSqrt)
                        {
                                moveComp.moveUpdate(_ballTrans.position, maxSpd, 0.2f, ArriveMoveEnum.IMMDIATELY_STOP, false);
                        }
                        else
                        {
                                _chaseControler.role = RoleEnum.DEFENDER;
                                _chaseControler.Update(false);
                        }
                }
                else
                {
                        chaseWhenDribble();
                }
                return true;
        }

        void chaseWhenDribble()
        {
                Vector3 myBallVec = _ballTrans.position - _myTrans.position;//我和目标的距离向量
                Vector3 myBallXZVec = myBallVec; myBallXZVec.y = 0;
                float myBallXZDis = myBallXZVec.magnitude;
                Vector3 myBallVecNormalized = myBallXZVec.normalized;
                Vector3 targetPos = _ballTrans.position;

                _lastChaseBallTime = Time.time;
                // Active only within 8 m of the ball with a holder known; further away this frame
                // issues no move while chaseBall still reports success.
                if (GameSession.instance.HoldingBallTeamMate != null && myBallXZDis < 8)//离得足够近时
                {
                        Transform ownerTrans = GameSession.instance.HoldingBallTeamMate.transform;
                        Transform doorTrans = _doorTrans;
                        Vector3 ownerDoorVec = doorTrans.position - ownerTrans.position; ownerDoorVec.y = 0;
                        Vector3 myOwnerVec = _myTrans.position - ownerTrans.position; myOwnerVec.y = 0;
                        float myOwnerXZDis = myOwnerVec.magnitude;
                        Vector3 ballPos = _ballTrans.position;
                        // A defender ahead of the ball in z by less than 3.5 m aims 3.5 m further
                        // along z, and the target also shifts 2 m in x toward the defender's side.
                        // Example: defender at (1,0,10) and ball at (3,0,8) give a target of
                        // (1,0,11.5), then clamped to the door's z.
                        if (_myTrans.position.z - _ballTrans.position.z > 0)
                        {
                                if (_myTrans.position.z - _ballTrans.position.z < 3.5f)
                                {
                                        ballPos.z += 3.5f;
                                }
                        }

                        if (ballPos.x > _myTrans.position.x)
                        {
                                ballPos.x -= 2;
                        }
                        else
                        {
                                ballPos.x += 2;
                        }
                        ballPos.y = 0;
                        if (ballPos.z > GameConfig.doorPos.z)
                        {
                                ballPos.z = GameConfig.doorPos.z;
                        }
                        float spd = _myTrans.position.z - _ballTrans.position.z > 0 ? maxSpd : maxSpd * 0.9f;
                        // Moves at 90 percent of maxSpd, slowing before arrival.
                        moveComp.moveUpdate(ballPos, maxSpd * 0.9f, 0.2f, ArriveMoveEnum.PRE_DECELERATE, false);
                        return;
                }
        }

        #endregion

        void dontCollideWithForwards()
        {
                GameSession.instance.teamMates.ForEach(p =>
                {
                        Transform trans = p.transform;
                        float dis = Vector3.Distance(trans.position, _myTrans.position);
                        if (dis < 2)
                        {
                                Vector3 disVec = _myTrans.position - trans.position;
                                disVec.y = 0;
                                disVec = disVec.normalized;
                                _myTrans.position += disVec * 0.02f;
                        }
                });
        }

        float getNearestEnemeyPlayerDis()
        {
                float minDis = 10000;
                List<GameObject> enemeys = GameSession.instance.teamMates;
                int len = enemeys.Count;
                for (int i = 0; i < len; ++i)
                {
                        float dis = Vector3.Distance(_myTrans.position, enemeys[i].transform.position);
                        if (dis < minDis)
                        {
                                minDis = dis;
                        }
                }
                return minDis;
        }

        private bool checkPassTooMuch()
        {
                // Runs only after playerControlTime exceeds 3, for a grounded, uncommitted
                // defender, a ball lower than half a metre below head height, and within 5 seconds
                // of the ball's startTime.
                if (_hitTrigger == true)
                {
                        return false;
                }
                if (GameSession.instance.playerControlTime <= 3)
                {
                        return false;
                }
                if (player.ground == false)
                {
                        return false;
                }
                if (_ballTrans.position.y > _playerTall - 0.5f)
                {
                        return false;
                }
                if (Time.time - ballCom.startTime > 5)
                {
                        return false;
                }
                Vector3 disVec = _myTrans.position - _ballTrans.position;
                disVec.y = 0;
                float dis = disVec.magnitude;
                // Within 0.9 m, if the ball is not heading into the goal layer within 25 units,
                // the hit handler is called directly as if a trigger had touched the ball; it
                // never reads its trigger argument, so null is passed.
                if (dis <= 0.9f)
                {
                        ray.origin = _ballTrans.position;
                        ray.direction = _ballRig.velocity;
                        UnityEngine.RaycastHit hitInfo;
                        bool overZ = UnityEngine.Physics.Raycast(ray, out hitInfo, 25, 1 << UnityEngine.LayerMask.NameToLayer(goalTrigger));
                        if (overZ == false)
                        {
                                onHitBallTrigger(null, _ballTrans.position.y <= 0.65f ? TouchPoint.LOW : TouchPoint.MIDDLE);
                                return true;
                        }
                }
                return false;
        }

        /// <summary>
        /// Predicts whether a ball will pass just above the defender's head soon enough to jump for
        /// it.
        /// </summary>
        private bool checkNeedJump()
        {
                Vector3 ballVelocity = _ballRig.velocity;
                Vector3 ballVecWithOutY = ballVelocity; 
                ballVecWithOutY.y = 0;
                Vector3 ballPlayerVec = _myTrans.position - _ballTrans.position; ballPlayerVec.y = 0;
                float delta = ballPlayerVec.magnitude;
                if (delta > 5)
                {
                        return false;
                }
                Vector3 ballPlayerVecWithOutY = ballPlayerVec; 
                ballPlayerVecWithOutY.y = 0;
                ballPlayerVecWithOutY = ballPlayerVecWithOutY.normalized;
                // The full velocity dotted with a flat unit vector gives the ball's closing speed
                // toward the defender; a ball moving away makes willHitTime negative, which the
                // 0.01 lower limit rejects.
                float cosRunToPlayerSpd = Vector3.Dot(ballVelocity, ballPlayerVecWithOutY);
                float willHitTime = delta / cosRunToPlayerSpd;

                float ballReachPlayerYPos = getBallEstimateYPoint(willHitTime);

                // Example: 3 m away closing at 10 m/s gives 0.3 seconds; a ball at height 3 with
                // no vertical speed and realGravity 10 drops 0.45 to 2.55, which is 0.75 above a
                // 1.8 m defender standing at y 0, so it counts as reachable.
                float relativeTall1 = ballReachPlayerYPos - _myTrans.position.y - _playerTall;
                float relativeTall2 = _ballTrans.position.y - _myTrans.position.y - _playerTall;
                float playerBallAngle = Vector3.Angle(ballPlayerVec, ballVecWithOutY);//判断角度
                bool canReach = relativeTall1 > 0.3f && relativeTall1 < 1.2f;
                // The reachable band of 0.3 to 1.2 m above the head widens to 2 m when a goal is
                // imminent; isGoalSoon is only evaluated, and _goalPoint refreshed, when the
                // narrow band failed.
                if (canReach == false && isGoalSoon == true)
                {
                        canReach = relativeTall1 > 0.3f && relativeTall1 < 2f;
                }
                float delatTacleDis = getVecWithOutY(_taclePoint - _myTrans.position).magnitude;
                // The ball must also be above head height now, arrive within 0.35 seconds, come
                // within 45 degrees of straight at the defender, and have its tackle point within
                // 3 m.
                if (delatTacleDis < 3 && relativeTall2 > 0 && willHitTime < 0.35f && willHitTime > 0.01f && canReach == true && playerBallAngle < 45)//可以防守或撞击普通情况
                {
                        // With the avoid buff, a fast (closing at 9 m/s or more), early and fresh
                        // ball near the tackle point is dodged instead.
                        if (delatTacleDis < 1.5f && cosRunToPlayerSpd >= 9 && Time.time - _startTime < 0.85f && ballCom.movedDis <= 12 && _avoidBall == true)
                        {
                                setAI<AvoidBallAI>();
                        }
                        else if(delatTacleDis < 0.5f ||GameSession.instance.flyTacled == true)
                        {
                                _myTrans.rotation = Quaternion.LookRotation(-ballPlayerVecWithOutY);
                                EnemeyPlayerJumpAI jumpComp1 = setAI<EnemeyPlayerJumpAI>();
                                jumpComp1.forwardVel = Mathf.Min(0.6f, getNeedGoTaclePointSpd()) * (getVecWithOutY(_taclePoint - transform.position).normalized);
                                jumpComp1.needRotate = false;
                        }
                        else
                        {
                                // Otherwise the defender turns halfway toward the tackle point and
                                // leaps with 35 percent of the speed needed to get there plus 5
                                // m/s upward.
                                FlyTacleAI tacleCom = setAI<FlyTacleAI>();
                                _myTrans.rotation = Quaternion.LookRotation(Vector3.Lerp(_myTrans.forward, getVecWithOutY(_taclePoint - _myTrans.position), 0.5f));
                                tacleCom.vel = getNeedGoTaclePointSpd() * 0.35f * base.transform.forward + Vector3.up * 5f;
                        }
                        _hitTrigger = true;
                        return true;
                }
                return false;
        }

        /// <summary>
        /// Returns a copy of the vector with y set to 0.
        /// </summary>
        private Vector3 getVecWithOutY(Vector3 v)
        {
                Vector3 v1 = v;
                v1.y = 0;
                return v1;
        }

        //获取预测的位置
        private float getBallEstimateYPoint(float t)
        {
                // Constant-acceleration height: y + vy·t − 0.5·realGravity·t². Example: vy 2,
                // realGravity 10 and t 0.3 give a change of 0.6 − 0.45 = 0.15.
                Vector3 ballVel = _ballRig.velocity;
                float aa = ballCom.realGravity * -1;
                float dis1 = (ballVel.y * t) + (0.5f * aa * t * t);
                return _ballTrans.position.y + dis1;
        }

        private float getJumpSpd(float t, float dis)
        {
                float aa = -11f;
                float spd = (dis - (0.5f * aa * t * t)) / t;
                if (spd > maxSpd * 0.7f)
                {
                        spd = maxSpd * 0.7f;
                }
                if (spd < 2)
                {
                        spd = 2;
                }
                return spd;
        }

        private Vector3 getFirstBallDropPoint()//预测的落点
        {
                float neemyNear = !isEnemeyNear ? 1f : -0.6f;//本身相反的时候没问题，不用取反
                return ballCom.getDropPoint(_playerTall - neemyNear).pos;
        }

        private bool isGoalSoon
        {
                get
                {
                        // Casts 6 units along the ball's full velocity against the goal layer and
                        // records where and when it gets there in _goalPoint.
                        ray.origin = _ballTrans.position;
                        ray.direction = _ballRig.velocity;
                        UnityEngine.RaycastHit hitInfo;
                        bool overZ = UnityEngine.Physics.Raycast(ray, out hitInfo, 6, 1 << UnityEngine.LayerMask.NameToLayer(goalTrigger));
                        if (overZ == false)//球门线
                        {
                                return false;
                        }
                        _goalPoint.pos = hitInfo.point;
                        // Time is the 3D hit distance divided by the ball's current speed, so it
                        // assumes a straight path at constant speed.
                        _goalPoint.reachTime = Vector3.Distance(hitInfo.point, _ballTrans.position) / _ballRig.velocity.magnitude;
                        if (_goalPoint.reachTime > 3 && Vector3.Dot(_ballRig.velocity, Vector3.forward) > 3)
                        {
                                return false;
                        }
                        return true;
                }
        }

        private bool isEnemeyNear
        {
                get
                {
                        List<GameObject> enemeys = GameSession.instance.teamMates;
                        int len = enemeys.Count;
                        if (len == 1)
                        {
                                return true;
                        }
                        for (int i = 0; i < len; i++)
                        {
                                float dis = Vector3.Distance(enemeys[i].transform.position, _myTrans.position);
                                if (dis <= 2)
                                {
                                        return true;
                                }
                        }
                        return false;
                }
        }

        private float getNeedGoTaclePointSpd()
        {
                // spdModi is the time the ball needs to reach the tackle point; the result is the
                // speed that gets the defender there at the same moment, capped at maxSpd.
                // Example: ball 4 m away at 8 m/s gives 0.5 seconds, and a defender 2 m away needs
                // 4 m/s.
                float spdModi = getVecWithOutY(_taclePoint - _ballTrans.position).magnitude / getVecWithOutY(_ballRig.velocity).magnitude;
                float dis = getVecWithOutY(_taclePoint - _myTrans.position).magnitude;
                float spd = Mathf.Min(dis / spdModi, maxSpd);//计算dis所需的时间
                if (spd < 0)
                {
                        spd = 0;
                }
                return spd;
        }

        void onHitBallTrigger(BallTrigger p, TouchPoint touchPoint)
        {
                // Ignored after a win or a loss, before the shot and during a dribble.
                if (GameSession.instance.isLose == true)
                {
                        return;
                }
                if (GameSession.instance.isWin == true)
                {
                        return;
                }
                if (GameSession.instance.shooted == false)
                {
                        return;
                }
                if (GameSession.instance.isDribble == true)
                {
                        return;
                }
                // While playerControlTime is at most 3, a touch also counts only 0.4 seconds after
                // both _startTime and the ball's startTime, once the ball has moved at least 1.5
                // m, and within 0.65 m flat.
                if (GameSession.instance.playerControlTime <= 3)
                {
                        if (Time.time - _startTime < 0.4f)
                        {
                                return;
                        }
                        if (Time.time - ballCom.startTime < 0.4f)
                        {
                                return;
                        }
                        if(ballCom.movedDis<1.5f)
                        {
                                return;
                        }
                        Vector3 disVec = _myTrans.position - _ballTrans.position; disVec.y = 0;
                        if (disVec.magnitude >= 0.65f)
                        {
                                return;
                        }
                }
                // Shortly after the ball hit the door or keeper, contacts are ignored unless the
                // ball has nearly stopped (speed under about 1.73 m/s).
                if (Time.time - GameSession.instance.hitDoorOrKeeperTime <= collideBallNoReactTime)
                {
                        if (_ballRig.velocity.sqrMagnitude >= 3f)
                        {
                                return;
                        }
                }
                if (_hitTrigger == true)
                {
                        return;
                }
                // The session hit flags are set only on the first accepted touch, since
                // _hitTrigger is checked first; checkNeedReact and isNearEnough respond to
                // hitPlayer.
                GameSession.instance.hitPlayer = true;
                GameSession.instance.lastHitBallPlayer = gameObject;
                Vector3 initBallVec = _ballRig.velocity; initBallVec.y = 0;
                // The threshold is a random 8 to 24 m/s, doubled to 16 to 48 for low and middle
                // touches; a ball slower than that is kicked away by KickBallOutAI at the reported
                // touch point.
                float defaultBallSpd = 8f * UnityEngine.Random.Range(1f, 3f);
                if (touchPoint == TouchPoint.LOW || touchPoint == TouchPoint.MIDDLE)
                {
                        defaultBallSpd *= 2f;
                }
                float initBallMaginitude = initBallVec.magnitude;
                if (initBallMaginitude < defaultBallSpd)
                {
                        KickBallOutAI com = setAI<KickBallOutAI>();
                        com.touchPoint = touchPoint;
                        _hitTrigger = true;
                }
                else if (touchPoint == TouchPoint.HIGH)
                {
                        Vector3 ballvec = _ballRig.velocity;
                        ballvec.y = 0;
                        if (ballvec.sqrMagnitude < 25f)
                        {
                                ballvec = ballvec.normalized * UnityEngine.Random.Range(5f, 10);
                                _ballRig.velocity = ballvec;
                        }
                }
        }

        private void OnDestroy()
        {
                // Removes both registrations made in Start so the triggers stop calling into this
                // destroyed component.
                BallTrigger[] arrs = player.triggers;
                for (int i = 0; i < arrs.Length; i++)
                {
                        arrs[i].onHitBallHandler.Remove(onHitBallTrigger);
                        arrs[i].onHitBallStayHandler.Remove(onHitBallTrigger);
                }
        }

        #region 运动到回球点 
        /// <summary>
        /// 该方法以玩家为参考。
        /// AI方法效率优先，存在较大的差值
        /// </summary>
        private void calBallReachPlanePos()
        {
                Vector3 vec = (_doorTrans.position - _ballTrans.position).normalized;
                // The plane is the defender's current z, facing back toward lower z; the ball's
                // straight-line velocity ray is intersected with it to get the crossing point.
                _plane2.SetNormalAndPosition(Vector3.back, _myTrans.position);
                // A motionless ball, or one already level with or past the defender in z, gets
                // reachTime -1 and its own position.
                if (_ballRig.velocity.sqrMagnitude == 0)
                {
                        _collidePlanePoint.pos = _ballTrans.position;
                        _collidePlanePoint.reachTime = -1;
                        return;
                }
                Vector3 ballVec = _ballRig.velocity;
                _collidePointRay.direction = ballVec;
                _collidePointRay.origin = _ballTrans.position;
                float distance1 = -1;
                _plane2.Raycast(_collidePointRay, out distance1);
                Vector3 pointOnZ = _collidePointRay.GetPoint(distance1);
                if (_ballTrans.position.z >= _myTrans.position.z)
                {
                        _collidePlanePoint.pos = _ballTrans.position;
                        _collidePlanePoint.reachTime = -1;
                        return;
                }

                // Travel time is the flat distance divided by the velocity component toward the
                // defender, then the gravity drop over that time is added to the crossing height.
                // Example: a ball 3 m straight in front moving 10 m/s toward the defender takes
                // 0.3 seconds and drops 0.5 × 10 × 0.09 = 0.45 with realGravity 10.
                Vector3 disVec = _myTrans.position - _ballTrans.position; disVec.y = 0;
                float consineDis = Vector3.Dot(ballVec, disVec.normalized);
                float travelTime = disVec.magnitude / consineDis;
                float offsetY = 0.5f * -ballCom.realGravity * travelTime * travelTime;
                pointOnZ.y += offsetY;
                // The predicted height is never lower than the ball's radius, so a ball that would
                // reach the floor is taken as rolling on it.
                if (pointOnZ.y < ballRadius)
                {
                        pointOnZ.y = ballRadius;
                }
                _collidePlanePoint.pos = pointOnZ;
                _collidePlanePoint.reachTime = travelTime;
                // Draws the predicted contact line only when running in the Unity editor.
                if (UnityEngine.Application.isEditor == true)
                {
                        UnityEngine.Debug.DrawLine(_myTrans.position, _collidePlanePoint.pos, Color.red);
                }
        }
        #endregion
}
