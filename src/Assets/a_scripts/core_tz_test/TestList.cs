using UnityEngine;
using System.Collections.Generic;

public class TestList : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        List<int> array1 = new List<int>() { 1, 2, 3 };
        // The copy constructor makes an independent list. Afterwards array1 is {1,20,3} and
        // tpArray1 is {10,2,3}.
        List<int> tpArray1 = new List<int>(array1);
        tpArray1[0] = 10;
        array1[1] = 20;
        Debug.Log("a");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
