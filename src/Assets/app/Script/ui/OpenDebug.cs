/*
 * Counts clicks on its button in a field that starts at one.
 */
using UnityEngine;

using TMPro;
public class OpenDebug : MonoBehaviour {

    int num = 1;
	void Start () 
    {
	}

    public void onClick()
    {
        num++;
    }
}
