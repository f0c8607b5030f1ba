/*
 * Moves a 2D ball sprite across an orthographic camera view, bouncing on a floor line, with a
 * shadow beneath it. OnEnable sets the start side, height and speed from the last kicked ball in
 * GameSession, the level data and the difficulty. Update then applies gravity and velocity each
 * frame. isOut turns true once the ball has fully left the view sideways.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace com.zalnotor.moonknight
{
    public class BigBall : MonoBehaviour
    {

        public Camera cam;
        float _camW;
        float _camH;
        float _bottom;
        public float ballRadius;
        public GameObject shadow;
        private GameObject _ballSprite;
        bool _begin = false;
        public bool isOut = false;
        public bool isHeadBall = false;
        Vector3 spd = new Vector3();
        Vector2 posRatio = new Vector2();
        float gravity = 10;

        /// <summary>
        /// Places the ball once, then lets Update move it after the coroutine resumes.
        /// </summary>
        IEnumerator Start()
        {
            updatePos();
            yield return 0.15f;
            _begin = true;
        }

        protected LevelData levelData
        {
            get
            {
                return LevelManager.instance.getDataByLevel(GameSession.level);
            }
        }

        void OnEnable()
        {
            isHeadBall = GameSession.instance.usingHead;
            _ballSprite = transform.Find("sprite").gameObject;
            if (isHeadBall) {
                _ballSprite.transform.localScale = Vector3.one * 0.7f;
            }else{
                _ballSprite.transform.localScale = Vector3.one * 0.98f;

            }
            // View size in world units comes from the orthographic size. The floor sits 40% of the
            // view height below the camera's centre.
            _camW = cam.orthographicSize * 2 * cam.aspect;
            _camH = cam.orthographicSize * 2;
            ballRadius = _ballSprite.GetComponent<SpriteRenderer>().bounds.size.y / 2;
            _bottom = cam.transform.localPosition.y - _camH * 0.4f;

            float maxSpd = 7f;
            float minSpd = 4.5f;
            if (isHeadBall) {
                minSpd = 6f;
                maxSpd = 7.7f;
            }
            // Difficulty scales the top speed, but never below 5.5.
            maxSpd *= DifficultyUtil.bigBallSlow();
            if (maxSpd < 5.5f) {
                maxSpd = 5.5f;
            }
            GameObject ball = KickSceneObjects.ball;
            float kickBallRadius = ball.GetComponent<MeshRenderer>().bounds.size.y / 2;
            
            posRatio.x = UnityEngine.Random.Range(0f, 1f) > 0.5f ? 1 : -1;

            // The ball enters from the side opposite to where the kicked ball was heading: a ball
            // moving right (+x) starts on the left. A random side is used only when the kicked
            // ball had no sideways speed.
            if (GameSession.instance.lastBallVel.x > 0) {
                posRatio.x = -1;
            } else if (GameSession.instance.lastBallVel.x < 0)  {
                posRatio.x = 1;
            }

            // Start-height ratio is the kicked ball's lowest point divided by 3, capped at 0.5.
            // For example, a bottom at 1.2 gives 0.4.
            posRatio.y = Mathf.Clamp((ball.transform.position.y - kickBallRadius) / 3, 0, 0.5f);

            //spd.x
            float realSpd = Vector3.ProjectOnPlane(GameSession.instance.lastBallVel, Vector3.up).magnitude;
            // Horizontal kick speed from 0 to 12.5 maps linearly onto min–max; faster kicks give
            // max.
            realSpd = Mathf.Lerp(minSpd, maxSpd, realSpd / 12.5f);

            if (GameSession.instance.isPlayerNotShooted && levelData.ballComeTime != 0)
            {
                realSpd = maxSpd / levelData.ballComeTime;
            } else if (GameSession.instance.lastAction == (int)GameSession.BALL_ACTION.VOLLY) {
                realSpd = maxSpd * 1;
            }

            realSpd = BigBallSpdUtil.getSpd(realSpd);

            float f = Mathf.Clamp(realSpd, minSpd, maxSpd);
            // The ball moves toward the centre, so starting on the right means a negative x speed.
            if (posRatio.x > 0)
            {
                spd.x = -f;
            }
            else
            {
                spd.x = f;
            }
            //spd.y

            if (GameSession.instance.lastBallVel.y > 0)
            {
                // Vertical speed is the upward kick speed divided by 190, clamped to 0.03–0.1;
                // otherwise spd.y is left as it was.
                spd.y = Mathf.Clamp(GameSession.instance.lastBallVel.y / 190, 0.03f, 0.1f);
            }

            if (levelData.isBallStatic && GameSession.instance.isPlayerNotShooted)
            {
                posRatio = new Vector2();
                spd = Vector3.zero;
            }

            if (isHeadBall) {
                posRatio.y = 0.5f;
                float dir = spd.x > 0 ? 1 : -1;
                spd.x = f * dir;
                spd.y = UnityEngine.Random.Range(3.2f, 4f);
                // Vertical speed reaches zero after the ball crosses half the view. For example,
                // with camW 10 and spd.x 6, t ≈ 0.83 s, so spd.y 3.6 needs gravity ≈ 4.3.
                float t = _camW / Mathf.Abs(spd.x) * 0.5f;
                gravity = spd.y / t;
            }
            // A ratio of 0 rests the ball on the floor; higher ratios move it up toward 0.6 × view
            // height. x starts at the left or right view edge.
            float y = _bottom + ballRadius + (_camH * 0.6f - _bottom) * posRatio.y;
            transform.localPosition = new Vector3(cam.transform.localPosition.x + _camW / 2 * posRatio.x, y, 0);
        }

        void Update()
        {
            if (!_begin)
            {
                return;
            }
            updatePos();
        }

        void updatePos()
        {

            isOut = false;
            Vector3 pos = transform.localPosition;
            // Explicit Euler step: update the speed first, then the position.
            spd.y -= Time.deltaTime * gravity;
            pos += spd * Time.deltaTime;
            float floorY = _bottom + ballRadius;
            if (pos.y < floorY)
            {
                pos.y = floorY;
                // The bounce keeps 80% of the vertical speed.
                spd.y *= -0.8f;
            }
            // Below a speed of 0.02 the position is left unchanged, so a settled ball stays put.
            if (spd.magnitude > 0.02f) {
                transform.localPosition = pos;
            }
            if (pos.x < -_camW / 2 - ballRadius || pos.x > _camW / 2 + ballRadius)
            {
                isOut = true;
            }
            // Sprite spin follows horizontal speed at 36 degrees per second per unit, with at
            // least ±1 unit of spin whenever it is non-zero. For example, spd.x 5 gives ss -3,
            // which is -180° per second about z.
            float ss = -spd.x * 0.6f;
            if (ss > 0 && ss < 1)
            {
                ss = 1;
            }
            else if (ss < 0 && ss > -1)
            {
                ss = -1;
            }
            _ballSprite.transform.Rotate(Vector3.forward, ss * Time.deltaTime * 60, Space.Self);
            shadow.transform.localPosition = new Vector3(pos.x, _bottom, 0);
            // The shadow shrinks by 20% for each full view height the ball is above the floor.
            float s = 1 - (pos.y - _bottom) / _camH * 0.2f;
            shadow.transform.localScale = Vector3.one * s;
            if (isHeadBall) {
                shadow.transform.localScale *= 0.75f;
            }
        }
    }
}
