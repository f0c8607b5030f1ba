/*
 * Persistent background image and camera shared across scenes, hidden in the scene named KickScene
 * and shown in any other loaded scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class UIBg : MonoBehaviour
{
    public static UIBg instance;
    public Camera cam;
    public Image bg;

    void Start()
    {
        // Only the first instance survives; later copies destroy themselves before subscribing to
        // sceneLoaded.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        SceneManager.sceneLoaded += onSceneLoaded;
    }

    private void onSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (arg0.name == "KickScene")
        {
            hide();
        }
        else
        {
            show();
        }
    }

    public void show()
    {
        bg.gameObject.SetActive(true);
        cam.enabled = true;
    }

    public void hide()
    {
        bg.gameObject.SetActive(false);
        cam.enabled = false;
    }
}
