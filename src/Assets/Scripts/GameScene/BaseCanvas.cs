/*
 * Points a UI canvas at the shared UI camera when it starts and again after every scene load, and
 * plays a slide sound on start unless playSound is off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
namespace com.zalnotor.moonknight
{
    public class BaseCanvas : MonoBehaviour
    {
        public bool playSound = true;
        void Start()
        {
            if (UICamera.Instance != null)
            {
                GetComponent<Canvas>().worldCamera = UICamera.Instance.GetComponent<Camera>();
            }
            SceneManager.sceneLoaded += onLevelLoaded;
            if (playSound && SoundManager.instance != null)
            {
                SoundManager.playSound(SoundManager.instance.slide, 0, 1f);
            }
        }

        void onLevelLoaded(Scene arg0, LoadSceneMode arg1)
        {
            if (UICamera.Instance != null)
            {
                GetComponent<Canvas>().worldCamera = UICamera.Instance.GetComponent<Camera>();
            }
        }


        void OnDestroy()
        {
            // The scene-load event is static, so the handler is removed here to stop calls to a
            // destroyed canvas.
            SceneManager.sceneLoaded -= onLevelLoaded;
        }
    }
}
