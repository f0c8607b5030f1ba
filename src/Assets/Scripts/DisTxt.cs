/*
 * Shows the rounded ball-to-goal distance in a child Text label, only on shooting levels outside
 * replays, and hides itself once power and direction have been chosen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DisTxt : MonoBehaviour
{
    public GameObject ball;
    public GameObject door;

    void Start()
    {
        // Replays and pass-or-dribble levels get no label at all.
        if(GameSession.isReplay || LevelManager.instance.getDataByLevel(GameSession.level).isPassOrDribble)
        {
            gameObject.SetActive(false);
            return;
        }
        transform.GetComponentInChildren<Text>().text = string.Empty;
        StartCoroutine(showDis());
    }

    IEnumerator showDis()
    {
        // Measures at the end of the frame, after this frame's updates have run.
        yield return new WaitForEndOfFrame();
        // The z gap is rounded to whole metres, so 20.4 shows "20m", while any gap that rounds to
        // 16 or less leaves the label empty.
        float dis = Mathf.RoundToInt(door.transform.position.z - ball.transform.position.z);
        if (dis > 16.5f)
        {
            transform.GetComponentInChildren<Text>().text = dis + "m";
        }
    }

    void Update()
    {
        if (GameSession.instance.powerAndDirSelected)
        {
            gameObject.SetActive(false);
        }
    }
}
