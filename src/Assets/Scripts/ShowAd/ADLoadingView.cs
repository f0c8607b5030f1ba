using UnityEngine;

//blocks the screen while a rewarded video is being shown; ShowAwardADCommand takes it away when the video ends
public class ADLoadingView : MonoBehaviour
{
    public static ADLoadingView instance;

    public static ADLoadingView create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/ADLoadingView");
        GameObject go = Instantiate(prefab);
        ADLoadingView view = go.GetComponent<ADLoadingView>();
        return view;
    }

    void Awake()
    {
        instance = this;
    }

    public void destroy()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
