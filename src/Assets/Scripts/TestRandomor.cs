/*
 * Logs one Range(0, 1) draw from each of four Randomor instances built with widely different float
 * arguments, so their outputs can be compared.
 */
using UnityEngine;

public class TestRandomor : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var ram1 = new Randomor(0.002f);
        var ram2 = new Randomor(2f);
        var ram3 = new Randomor(9997f);
        var ram4 = new Randomor(9996999f);
        Debug.Log(ram1.Range(0, 1.0f));
        Debug.Log(ram2.Range(0, 1.0f));
        Debug.Log(ram3.Range(0, 1.0f));
        Debug.Log(ram4.Range(0, 1.0f));
    }
}
