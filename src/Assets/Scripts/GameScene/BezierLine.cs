/*
 * Lays a curved trail of target markers from the ball to a random target point, one marker every
 * 0.03 s, and shows a perfect effect once enough goals are scored afterwards. The showLine
 * coroutine builds the trail and counts the markers in _num. Update compares the goals gained
 * since Start against that count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace com.zalnotor.moonknight
{
    public class BezierLine : MonoBehaviour
    {

        public GameObject ball;
        public GameObject bullEyePrefab;
        public List<Transform> posArr;

        private int _orgGoalNum;
        private bool _shownEffect;
        private int _num;

        void Start()
        {
            if (GameSession.isReplay)
            {
                enabled = false;
                return;
            }
            StartCoroutine(showLine());
            _orgGoalNum = GameSession.goalNum;
        }

        private string bullEyeAwardTuto = "bullEyeAwardTuto";
        IEnumerator showLine()
        {
            bool forceShow = false;
            yield return new WaitForEndOfFrame();
            if (GameSession.showBezier)
            {
                // The intro view shows once per device; the PlayerPrefs key marks it as seen.
                if (!PlayerPrefs.HasKey(bullEyeAwardTuto))
                {
                    BullEyeIntroView.create();
                    PlayerPrefs.SetInt(bullEyeAwardTuto, 1);
                }
            }
            yield return new WaitForSeconds(0.1f);
            // Levels without a curve stop here and disable Update as well.
            if (!LevelManager.instance.getDataByLevel(GameSession.level).showBezier && !forceShow)
            {
                enabled = false;
                yield break;
            }
            Vector3 p1 = ball.transform.position;
            Vector3 p2 = posArr[UnityEngine.Random.Range(0, posArr.Count)].position;
            // The second control point is the offset to the target, grown to 4/3 in x and 2.25× in
            // y, and shrunk to 3/4 in z.
            Vector3 c = p2 - p1;
            c.x += c.x / 3;
            c.y += c.y / 0.8f;
            c.z -= c.z / 4;
            Bezier bezier = new Bezier(p1, c, Vector3.zero, p2);
            float dis = Vector3.Distance(p1, p2);
            // One marker per 2 units, skipping both ends. For example, 25 units gives num 12 and
            // markers at t = 1/12 … 10/12.
            int num = (int)(dis / 2);
            Vector3 prePos = p1;
            for (int i = 1; i < num - 1; i++)
            {
                Vector3 pos = bezier.GetPointAtTime(i * 1f / num);
                GameObject bullEye = Instantiate(bullEyePrefab);
                bullEye.transform.position = pos;
                bullEye.GetComponentInChildren<BullEye>().canbeHitWhenNotGoal = true;
                Vector3 dir = pos - prePos;
                dir.y = 0;
                Quaternion q = Quaternion.LookRotation(dir);
                bullEye.transform.localRotation = q;
                // Markers shrink along the curve. With num 12, the first is 3.75 and the tenth 1.5
                // times the prefab size.
                bullEye.transform.localScale = Vector3.one * 3 * (num - i) / num + Vector3.one;
                prePos = pos;
                if (i % 2 == 0) {
                    SoundManager.playSound(SoundManager.instance.di, 0, 0.75f, 1 + i * 0.003f);
                }
                yield return new WaitForSeconds(0.03f);
                _num += 1;
            }
            GameSession.showBezier = false;
        }

        void Update()
        {
            // The effect needs the goals gained to reach the markers placed plus one, for example
            // 11 for 10 markers.
            if (GameSession.instance.isWin && !_shownEffect && GameSession.goalNum - _orgGoalNum >= (_num + 1))
            {
                GameObject img = Resources.Load<GameObject>("prefabs/PerfectEffect");
                GameObject effect = (GameObject)Instantiate(img);
                effect.transform.position = Vector3.zero;
                _shownEffect = true;
                SoundManager.playSound(SoundManager.instance.perfect, 0, 1, 1);
            }
        }
    }
}
