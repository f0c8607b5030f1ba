using UnityEngine;

/// <summary>
/// This class used to hide something inside a gameobject when  game publishes.
/// </summary>
public class ShowInDebugMode : MonoBehaviour
{
    void Start()
    {
        // Active only when GameConfig.IS_DEBUG is true, so hidden in release builds.
        gameObject.SetActive(GameConfig.IS_DEBUG);
    }
}
