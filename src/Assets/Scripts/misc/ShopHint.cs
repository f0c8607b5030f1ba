using UnityEngine;

public class ShopHint : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Visible only while Cookie.seeWCPack is false.
        gameObject.SetActive(!Cookie.seeWCPack);
    }
}
