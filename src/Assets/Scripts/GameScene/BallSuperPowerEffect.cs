/*
 * Shows a particle trail on the ball while a super-power shot is fast and has not hit anything,
 * and reproduces the trail in replays. In live play, LateUpdate turns the effect on and off from
 * GameSession state and logs each change as a replay event. In a replay it follows
 * isSuperPowerOnInReplay, which is set from outside. _showing records the current state, so each
 * change is acted on and logged only once.
 */
using UnityEngine;
    public class BallSuperPowerEffect : MonoBehaviour
    {

        private Ball ball;
        private ParticleSystem particle;
        private Rigidbody _rig;
        private bool _showing;
        public bool isSuperPowerOnInReplay = false;

        void Start()
        {
            ball = GetComponentInParent<Ball>();
            _rig = ball.GetComponent<Rigidbody>();
            particle = GetComponent<ParticleSystem>();
            // The effect starts paused and non-looping, so nothing shows until a start sets
            // looping and plays.
            ParticleSystem.MainModule mm = particle.main;
            mm.loop = false;
            particle.Pause();
            if (GameSession.isReplay || GameSession.mode == GameMode.REPLAY)
            {

            }
            else
            {
                // Without the shoe buff, the effect object is switched off for live play. Replays
                // keep it active so events can drive it.
                if (!ShoesBuff.superPower)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        void LateUpdate()
        {
            if (GameSession.isReplay || GameSession.mode == GameMode.REPLAY)
            {
                onReplay();
            }
            else
            {
                onPlay();
            }
        }
        void onPlay()
        {
            if (GameSession.instance == null)
            {
                return;
            }

            if (!GameSession.instance.isEnd && GameSession.instance.shooted
                && GameSession.instance.superPower && !GameSession.instance.hitSomthing && _rig != null)
            {
                // Shown only above 8 units/s (squared speed 64).
                if (_rig.velocity.sqrMagnitude > 64)
                {
                    if (!_showing)
                    {
                        ParticleSystem.MainModule mm = particle.main;
                        mm.loop = true;
                        _showing = true;
                        particle.Play();
                        if (ReplayManager.instance != null)
                        {
                            // The start event is logged one frame earlier than the stop events.
                            ReplayManager.instance.addEvent(new ReplayEventData((int)ReplayEventData.TYPE.startShowBallSuperPower, ReplayManager.data.frames.Count - 2));
                        }
                    }

                }
                else
                {
                    if (_showing)
                    {
                        ParticleSystem.MainModule mm = particle.main;

                        // Stopping only clears looping, so the running cycle plays out instead of
                        // cutting off.
                        mm.loop = false;
                        _showing = false;
                        if (ReplayManager.instance != null)
                        {
                            ReplayManager.instance.addEvent(new ReplayEventData((int)ReplayEventData.TYPE.stopShowBallSuperPower, ReplayManager.data.frames.Count - 1));
                        }
                    }
                }
            }
            else
            {
                // Any other state also ends the effect: the shot is over, something was hit, or
                // super power is off.
                if (_showing)
                {
                    ParticleSystem.MainModule mm = particle.main;
                    mm.loop = false;
                    _showing = false;
                    if (ReplayManager.instance != null)
                    {
                        ReplayManager.instance.addEvent(new ReplayEventData((int)ReplayEventData.TYPE.stopShowBallSuperPower, ReplayManager.data.frames.Count - 1));
                    }
                }
            }
        }
        void onReplay()
        {
            if (isSuperPowerOnInReplay)
            {
                if (!_showing)
                {
                    ParticleSystem.MainModule mm = particle.main;
                    mm.loop = true;
                    _showing = true;
                    particle.Play();
                }
            }
            else
            {
                if (_showing)
                {
                    ParticleSystem.MainModule mm = particle.main;

                    mm.loop = false;
                    _showing = false;
                }
            }
        }
    }
