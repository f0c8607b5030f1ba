/*
 * Waits one second after start, then asks AWSManager for the good replays and logs their count, or
 * "fail" when null comes back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestAWS : MonoBehaviour
{

    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        AWSManager.instance.getGoodReplaysFromXML(p => {
            if (p != null)
            {
                Debug.Log("success " + p.Count);
            }
            else
            {
                Debug.Log("fail");
            }
        });
    }

}
