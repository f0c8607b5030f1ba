using UnityEngine;

public class CheckIsDone : MonoBehaviour
{
    GameObject ball;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
