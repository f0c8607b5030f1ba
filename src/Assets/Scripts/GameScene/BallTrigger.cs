/*
 * A trigger volume that tells subscribers when the ball enters or stays in it, and how high the
 * ball is compared with four marker transforms. Handlers are kept in two public lists, and each
 * call passes this trigger and the height band.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
    public class BallTrigger : MonoBehaviour
    {
        public Transform lowPoint;
        public Transform middlePoint;
        public Transform highPoint;

        public Transform topPoint;

        public List<Action<BallTrigger, TouchPoint>> onHitBallHandler = new List<Action<BallTrigger, TouchPoint>>();
        public List<Action<BallTrigger, TouchPoint>> onHitBallStayHandler = new List<Action<BallTrigger, TouchPoint>>();

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "ball")
            {
                // Handlers are copied first, so a handler that adds or removes handlers affects
                // the next call, not this loop.
                List<Action<BallTrigger, TouchPoint>> arr = new List<Action<BallTrigger, TouchPoint>>();
                onHitBallHandler.ForEach((p) =>
                {
                    arr.Add(p);
                }
                );
                for (int i = 0; i < arr.Count; i++)
                {
                    arr[i](this, getTouchPoint(other.transform));
                }
            }
        }
        void OnTriggerStay(Collider other)
        {
            if (other.gameObject.tag == "ball")
            {
                List<Action<BallTrigger, TouchPoint>> arr = new List<Action<BallTrigger, TouchPoint>>();
                onHitBallStayHandler.ForEach((p) =>
                {
                    arr.Add(p);
                }
                );
                for (int i = 0; i < arr.Count; i++)
                {
                    arr[i](this, getTouchPoint(other.transform));
                }

            }
        }


        /// <summary>
        /// Bands are tested from the top down, so the markers must be ordered top &gt; high &gt;
        /// middle. A ball exactly at a marker's height falls into the band below.
        /// </summary>
        private TouchPoint getTouchPoint(Transform ballTrans)
        {
            if (ballTrans.position.y > topPoint.position.y)
            {
                return TouchPoint.TOP;
            }
            if (ballTrans.position.y > highPoint.position.y)
            {
                return TouchPoint.HIGH;
            }
            if (ballTrans.position.y > middlePoint.position.y)
            {
                return TouchPoint.MIDDLE;
            }
            return TouchPoint.LOW;
        }

        void OnDestroy()
        {
            // Clears the lists so the handlers are no longer called or referenced after
            // destruction.
            onHitBallHandler.Clear();
            onHitBallStayHandler.Clear();
        }
    }
