/*
 * Logs the total experience for each level from 1 to 150 and the increase over the level before.
 */
using UnityEngine;

public class TestExp : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        for (int i = 1; i <= 150; i++)
        {
            Debug.Log(i + "    " + ExpUtil.getExp(i)+"    "+(ExpUtil.getExp(i) - ExpUtil.getExp(i-1)));
        }
    }
}
