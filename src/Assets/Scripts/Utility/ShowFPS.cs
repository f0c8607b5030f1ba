/*
 * Measures frames per second over 0.5-second real-time windows and draws that figure and the
 * managed heap size in MB. Start deactivates the object, so nothing runs unless it is activated
 * again.
 */
using System;
using Facebook.Unity.Example;
using UnityEngine;

public class ShowFPS : MonoBehaviour
{

    public float f_UpdateInterval = 0.5f;

    private float f_LastInterval;
    private int i_Frames;
    private float f_Fps;

    GUIStyle gs = new GUIStyle();
    string xx = "f0";
    string xx2 = "f1";
    void Start()
    {
        if (GameConfig.IS_DEBUG)
        {
        }

        gameObject.SetActive(false);
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, 60, 200, 200), f_Fps.ToString(xx), gs);
        GUI.Label(new Rect(10, 100, 200, 200), (System.GC.GetTotalMemory(false) / 1024f / 1024f).ToString(xx2), gs);
    }

    void Update()
    {
        this.i_Frames++;
        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            // Frames divided by elapsed real time; for example, 30 frames over 0.5 s gives 60.
            f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;
        }
    }

}
