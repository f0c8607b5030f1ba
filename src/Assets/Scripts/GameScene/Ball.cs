/*
 * Steers the kicked 3D ball through each physics step once a shot is taken. It bends the velocity
 * sideways by the ball's spin, applies its own gravity, adds extra downward pull when the ball
 * would sail over the goal, and slows the ball to rest on the ground. Collision callbacks damp
 * speed and spin according to what was hit, set hit flags on GameSession, play a sound and log the
 * same sound as a replay event. Trigger callbacks decide the win or loss on goal and boundary
 * volumes. Start must run first, because it caches the rigidbody, door and ground layer that the
 * rest reads; reset() marks the start point and time of a new shot.
 */
using UnityEngine;
    public class Ball : MonoBehaviour
    {

        /// <summary>
        /// Goal object. Its transform is cached in Start, and its z and x limit the extra-drop
        /// test.
        /// </summary>
        public GameObject door;
        /// <summary>
        /// While true, Update keeps the rigidbody kinematic. Update only ever turns kinematic on,
        /// never off.
        /// </summary>
        public bool isHolded = false;
        private Rigidbody _rig;
        /// <summary>
        /// Half the collider's world-space width, taken once in Start. It lowers the height
        /// thresholds used in needDrop.
        /// </summary>
        private float _ballRadius;
        private MovePredict _predict;
        /// <summary>
        /// Where the current shot began. It is set in Start and in reset(), and it is the reference
        /// for the moved-distance checks.
        /// </summary>
        public Vector3 startPos;
        private Transform _doorTrans;
        private float _startTime;
        private Transform _myTrans;
        /// <summary>
        /// Reset to 11 on every physics step and raised when needDrop fires. The drop-point
        /// prediction reads it through realGravity.
        /// </summary>
        private float _realGravity;
        private int groundLayer;
        /// <summary>
        /// Set when a ground-layer collision begins and cleared when one ends. It enables the
        /// rolling slowdown in FixedUpdate.
        /// </summary>
        public bool grounded;

        [UnityEngine.HideInInspector]
        public bool affectByWind = true;

        /// <summary>
        /// Skill multipliers for extra drop and for spin curl, copied from SKillDataUtil in Start.
        /// A value of 1 leaves the base constants unchanged.
        /// </summary>
        private float dropRatio = 1;
        private float spinRatio = 1;

        void Start()
        {
            // In replays the physics steering is switched off. Unity still sends collision and
            // trigger messages to a disabled script, which is why those handlers check isReplay
            // again.
            if (GameSession.isReplay)
            {
                enabled = false;
                return;
            }
            _ballRadius = GetComponent<Collider>().bounds.size.x / 2;
            _rig = GetComponent<Rigidbody>();
            startPos = transform.position;
            dropRatio = SKillDataUtil.dropRatio;
            spinRatio = SKillDataUtil.spinRatio;

            _predict = GetComponent<MovePredict>();
            _doorTrans = door.transform;
            groundLayer = LayerMask.NameToLayer("ground");

            // The manual spin control is attached only in league matches that are not events, and
            // only when the shoe buff is active.
            if (ShoesBuff.manuSpin && GameSession.mode == GameMode.LEAGUE && MatchSimulator.instance != null && (!MatchSimulator.instance.evo.isEvent)) {
                gameObject.AddComponent<BallManuSpinControler>();
            }
        }

        public float startTime
        {
            get
            {
                return _startTime;
            }
        }

        /// <summary>
        /// Marks a new shot. The current position becomes the reference for distance checks, and
        /// the current time becomes the origin for ground friction in OnCollisionStay.
        /// </summary>
        public void reset()
        {
            startPos = transform.position;
            _startTime = Time.time;
        }

        void Update()
        {
            if (isHolded)
            {
                _rig.isKinematic = true;
            }
        }

        /// <summary>
        /// _lastVel keeps the previous step's velocity, so deltaVel holds the change over exactly
        /// one step; deltaTime is stored alongside it.
        /// </summary>
        Vector3 _lastVel = Vector3.zero;
        public Vector3 deltaVel = Vector3.zero;
        public float deltaTime = 1;

        void FixedUpdate()
        {
            // Nothing is applied before the shot, so a ball at rest is left to plain physics.
            if (!GameSession.instance.shooted)
            {
                return;
            }
            // Spin is scaled to 35% for the curl. Once the ball is 30 units from its start
            // (compared squared, so 900), it is scaled by 35% again, so long shots curl less.
            Vector3 angVel = _rig.angularVelocity * 0.35f;
            if ((myTrans.position - startPos).sqrMagnitude >= 30 * 30)
            {
                angVel *= 0.35f;
            }

            // Curl: the velocity is rotated about the vertical axis by angVel.y × k degrees per
            // step. For example, a raw spin of 10 rad/s becomes 3.5, and 3.5 × 0.0835 ≈ 0.29° per
            // step with spinRatio 1.
            float k = 0.0835f * spinRatio;
            Vector3 effect = new Vector3(0,  angVel.y * k, 0);
            Vector3 vel = _rig.velocity;
            Quaternion quat = Quaternion.Euler(effect);
            vel = quat * vel;


            // Gravity is reset on every step, so the boost from an earlier needDrop does not build
            // up. The needDrop call below therefore predicts with this base value.
            _realGravity = 11f;


            // Velocity change for one 0.02 s step: -11 × 0.02 = -0.22.
            float freeFallAcc = _realGravity * 0.02f * -1;

            vel.y += freeFallAcc;
            //start need drop
            Vector3 ballPos = myTrans.position;


            // Uses the horizontal offset only, so height does not count toward the 6-unit minimum
            // in needDrop.
            Vector3 movedDis = ballPos - startPos;
            movedDis.y = 0;
            if (needDrop(vel, movedDis, ballPos))
            {
                
                    // With dropRatio 1, the extra pull this step is -0.22 × 1.2 = -0.264, and
                    // _realGravity becomes 11 × 2.2 = 24.2.
                    float dRatio = 1.2f * dropRatio;
                    vel.y += freeFallAcc * dRatio;
                    _realGravity *= (1 + dRatio);
                
            }
            _rig.velocity = vel;
            // Rolling stop, tested against the speed just computed rather than the stored one.
            // Below 2, each step takes 5% off the speed and 10% off the spin; a horizontal speed
            // under 0.3 snaps the ball to rest.
            if (grounded && vel.magnitude < 2)
            {
                _rig.velocity *= 0.95f;
                _rig.angularVelocity *= 0.9f;
                float prjVel = Vector3.ProjectOnPlane(_rig.velocity, Vector3.up).magnitude;
                if (prjVel < 0.3f)
                {
                    _rig.velocity = Vector3.zero;
                }
            }
            // Inside FixedUpdate, Time.deltaTime returns the fixed step length.
            deltaVel = _rig.velocity - _lastVel;
            deltaTime = Time.deltaTime;
            _lastVel = _rig.velocity;
        }

        Transform myTrans
        {
            get
            {
                // Caches the transform on first use.
                if (_myTrans == null)
                {
                    _myTrans = transform;
                }
                return _myTrans;
            }
        }

        /// <summary>
        /// Unity normalizes the normal, so this is the horizontal plane y = 0. needDrop casts the
        /// velocity against it to find the straight-line landing point.
        /// </summary>
        Plane _plane = new Plane(Vector3.up * 3, Vector3.zero);
        Ray _ray = new Ray();

        /// <summary>
        /// True when all of these hold: the ball moves toward the goal (+z); it is more than 6
        /// units out horizontally; it is above 3 minus its radius; it is less than 13.5 units short
        /// of the door in z and within 15 units of it in x; it would reach the door's z no later
        /// than the predicted time to fall to that height; and on its current straight line it
        /// would land past the door or is still rising. The tests are nested, so the prediction and
        /// raycast run only after the cheaper checks pass.
        /// </summary>
        bool needDrop(Vector3 vel, Vector3 movedDis, Vector3 ballPos)
        {
            if (vel.z > 0 && movedDis.sqrMagnitude > 6 * 6)
            {
                if (myTrans.position.y > 3 - _ballRadius)
                {
                    if (_doorTrans.position.z - ballPos.z < 13.5f)
                    {
                        if (Mathf.Abs(ballPos.x - _doorTrans.position.x) < 15) {
                            // Time to reach the door's z at the current forward speed; vel.z > 0
                            // was already checked. For example, 10 units at 20 units/s gives 0.5.
                            float reach = (_doorTrans.position.z - myTrans.position.z) / vel.z;
                            float dy = myTrans.position.y - _doorTrans.position.y;
                            BallDropPoint p = getDropPoint(3 - _ballRadius);
                            float endReachTime = p.reachTime;
                            if (reach <= endReachTime)
                            {
                                float enter;
                                _ray.direction = _rig.velocity;
                                _ray.origin = myTrans.position;
                                // For a rising ray, Raycast gives a negative enter, and that case
                                // also counts as needing the drop.
                                _plane.Raycast(_ray, out enter);
                                if (_ray.GetPoint(enter).z > _doorTrans.position.z || enter < 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Asks MovePredict where the ball reaches height y, starting from the current position and
        /// velocity under the current gravity (negated so it points down). The shared _dropPoint
        /// instance is passed in.
        /// </summary>
        public BallDropPoint getDropPoint(float y)
        {
            return _predict.getDropPoint(y, _myTrans.position, _rig.velocity, -realGravity, _dropPoint, true);
        }

        void OnCollisionEnter(Collision collision)
        {
            if (GameSession.isReplay)
            {
                return;
            }
            // Each contact is handled separately, so a collision with several contact points
            // applies the damping below once per point.
            foreach (ContactPoint contact in collision.contacts)
            {
                if (contact.otherCollider.gameObject.layer == groundLayer)
                {
                    grounded = true;
                    _rig.angularVelocity *= 0.9f;

                    // Volume comes from the vertical impact speed: 20 units/s gives 0.5, capped at
                    // 0.8.
                    float vol = Mathf.Clamp(Mathf.Abs(collision.relativeVelocity.y) / 40, 0f, 0.8f);
                    SoundManager.playSound(SoundManager.instance.groundHitBallSound, 0, vol, 1);
                    if (ReplayManager.instance != null)
                    {
                        // Replay sound events are tied to the last recorded frame.
                        ReplayManager.instance.addEvent(new ReplayEventData((int)ReplayEventData.TYPE.playSound, ReplayManager.data.frames.Count - 1, "groundHitBallSound", vol));
                    }
                }
                // Base loudness comes from the impact speed: 10 units/s gives 0.5, clamped to the
                // range 0.1–1.
                float scale = Mathf.Clamp(collision.relativeVelocity.magnitude / 20, 0.1f, 1f);
                if (contact.otherCollider.gameObject.CompareTag("door"))
                {
                    float dot = Vector3.Dot((contact.point - _myTrans.position).normalized, _rig.velocity.normalized);
                    // Head-on hits (dot near 1) raise the factor to 1.1; glancing hits lower it to
                    // 0.3.
                    scale *= 0.3f + Mathf.Abs(dot) * 0.8f;
                    GameSession.instance.hitDoor = true;
                    GameSession.instance.hitDoorOrKeeperTime = Time.time;
                    GameSession.instance.hitDoorTime = Time.time;
                    SoundManager.playSound(SoundManager.instance.barHitBallSound, 0, scale, 1);
                    if (ReplayManager.instance != null)
                    {
                        ReplayManager.instance.addEvent(new ReplayEventData((int)ReplayEventData.TYPE.playSound, ReplayManager.data.frames.Count - 1, "barHitBallSound", scale * 0.6f));
                    }
                    // A door hit, like a keeper hit or a non-friendly player touch, clears the
                    // offside list.
                    GameSession.instance.offsidePlayers.Clear();
                }
                else if (contact.otherCollider.transform.root.CompareTag("player"))
                {
                    _rig.angularVelocity *= 0.2f;
                    // A player touch within 0.65 s of a door or keeper hit keeps its speed;
                    // otherwise the ball loses 20%.
                    if (Time.time - GameSession.instance.hitDoorOrKeeperTime > 0.65f) {
                        _rig.velocity *= 0.8f;
                    }

                    SoundManager.playSound(SoundManager.instance.bodyHitBallSound, 0, scale * 0.5f, 1);
                    APlayer p = contact.otherCollider.GetComponentInParent<APlayer>();
                    // Only touches by non-friendly players are logged and counted as hitPlayer.
                    if (ReplayManager.instance != null && p != null && !p.isFriend)
                    {
                        ReplayManager.instance.addEvent(new ReplayEventData((int)ReplayEventData.TYPE.playSound, ReplayManager.data.frames.Count - 1, "bodyHitBallSound", scale * 0.5f));
                    }
                    if (p != null && !p.isFriend)
                    {
                        GameSession.instance.hitPlayer = true;
                        GameSession.instance.lastHitBallPlayer = p.gameObject;
                        GameSession.instance.offsidePlayers.Clear();
                    }

                }
                else if (contact.otherCollider.transform.root.CompareTag("keeper"))
                {
                    _rig.angularVelocity *= 0.2f;
                    // Keeper contact cuts speed by 40% and spin by 80%.
                    _rig.velocity *= 0.6f;
                    GameSession.instance.hitDoorOrKeeperTime = Time.time;
                    GameSession.instance.hitKeeper = true;
                    GameSession.instance.offsidePlayers.Clear();
                    APlayer p = contact.otherCollider.GetComponentInParent<APlayer>();
                    if (p != null)
                    {
                        GameSession.instance.lastHitBallPlayer = p.gameObject;
                    }
                    SoundManager.playSound(SoundManager.instance.keeperHitBallSound, 0, scale * 0.8f, 1);
                    if (ReplayManager.instance != null)
                    {
                        ReplayManager.instance.addEvent(new ReplayEventData((int)ReplayEventData.TYPE.playSound, ReplayManager.data.frames.Count - 1, "keeperHitBallSound", scale * 0.8f));
                    }
                }
                else if (contact.otherCollider.gameObject.CompareTag("net"))
                {
                    float dot = Vector3.Dot((contact.point - _myTrans.position).normalized, _rig.velocity.normalized);
                    // Net hits set loudness to 0.7–1.0 by angle. Speed drops to 45%, and forward z
                    // drops further to about 20%; a falling ball then has its downward speed
                    // doubled.
                    scale *= Mathf.Abs(dot) * 0.3f + 0.7f;
                    _rig.angularVelocity *= 0.3f;
                    _rig.velocity *= 0.45f;
                    Vector3 vel = _rig.velocity;
                    vel.z *= 0.45f;
                    _rig.velocity = vel;
                    if (_rig.velocity.y < 0) {
                        _rig.velocity = new Vector3(_rig.velocity.x, _rig.velocity.y * 2, _rig.velocity.z);
                    }
                    SoundManager.playSound(SoundManager.instance.netHitBallSound, 0, scale * 0.35f, 1);

                    if (ReplayManager.instance != null)
                    {
                        ReplayManager.instance.addEvent(new ReplayEventData((int)ReplayEventData.TYPE.playSound, ReplayManager.data.frames.Count - 1, "netHitBallSound", scale * 0.25f));
                    }
                }
                else if (contact.otherCollider.gameObject.CompareTag("model"))
                {
                    GameSession.instance.hitModel = true;
                    _rig.angularVelocity *= 0.5f;
                    SoundManager.playSound(SoundManager.instance.modelHitBallSound, 0, scale, 1);
                    if (ReplayManager.instance != null)
                    {
                        ReplayManager.instance.addEvent(new ReplayEventData((int)ReplayEventData.TYPE.playSound, ReplayManager.data.frames.Count - 1, "modelHitBallSound", scale));
                    }
                }
            }
        }

        /// <summary>
        /// Ground rolling friction. While the ball touches the ground, horizontal speed is
        /// multiplied by muti on each call; at the reset() time muti is 0.995. The loop breaks
        /// after the first ground contact, so it is applied once per call.
        /// </summary>
        void OnCollisionStay(Collision collision)
        {
            foreach (ContactPoint contact in collision.contacts)
            {
                if (contact.otherCollider.gameObject.layer == groundLayer)
                {
                    Vector3 vel = _rig.velocity;

                    float m1 = 0.995f;
                    float m2 = 0.9999f;
                    float muti = m1 - (Time.time - _startTime) / 2f * (m1 - m2);
                    if (muti > m1)
                    {
                        muti = m1;
                    }
                    else if (muti < m2)
                    {
                        muti = m2;
                    }
                    vel.x *= muti;
                    vel.z *= muti;
                    _rig.velocity = vel;
                    break;
                }
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (GameSession.isReplay)
            {
                return;
            }
            // While the player still has control time, every trigger entry also runs the
            // out-of-camera check.
            if (GameSession.instance.playerControlTime > 0) {
                CheckIsGameOver.instance.checkIsOutOfCam();
            }
            if (other.gameObject.CompareTag("goal"))
            {
                // A goal counts only if the shot has not already been lost.
                if (!GameSession.instance.isLose)
                {
                    GameSession.instance.isWin = true;
                }
            }
            else if (GameSession.instance.shooted && other.gameObject.CompareTag("boundary"))
            {
                // Leaving the boundary after the shot is a loss only if nothing is decided yet and
                // player control time remains. If the ball is past the door's z, it is also
                // recorded as out over the baseline, together with its position.
                if (!GameSession.instance.isWin && !GameSession.instance.isLose && GameSession.instance.playerControlTime > 0)
                {
                    if (myTrans.position.z > GameConfig.doorPos.z) {
                        GameSession.instance.isOutBaseLine = true;
                        GameSession.instance.outBaseLinePos = myTrans.position;
                    }
                    GameSession.instance.isLose = true;
                }
            }
        }
        void OnCollisionExit(Collision collisionInfo)
        {
            if (collisionInfo.transform.gameObject.layer == groundLayer)
            {
                grounded = false;
            }
        }

        /// <summary>
        /// Straight-line distance including height, unlike the horizontal offset used by needDrop.
        /// </summary>
        public float movedDis
        {
            get
            {
                return Vector3.Distance(_myTrans.position, startPos);
            }
        }

        /// <summary>
        /// Passed to MovePredict on each prediction.
        /// </summary>
        BallDropPoint _dropPoint = new BallDropPoint();

        public float realGravity
        {
            get
            {
                return _realGravity;
            }
        }
    }
