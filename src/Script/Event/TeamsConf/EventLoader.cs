/*
 * Loads the event XML into EventConfProxy through a persistent singleton. The first instance
 * survives scene loads and later copies destroy themselves. Start triggers a load, and retry
 * reloads with a completion callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class EventLoader : MonoBehaviour
{
    bool loadLocalData;
    const string URL = "https://eventdata.example/events.xml";
    static EventLoader _instance;
    Action callBack;

    public static EventLoader instance{
        get{
            return _instance;
        }
    }

	void Awake()
	{
		if (_instance != null) {
			this.enabled = false;
			GameObject.Destroy (gameObject);
			return ;
		}

		_instance = this;
		GameObject.DontDestroyOnLoad (gameObject);
    }

	void Start()
	{
		startLoad ();

	}

    void startLoad()
    {

		if(Application.isEditor && loadLocalData){
			this.onLoaded(Resources.Load<TextAsset>("conf/events/events").text);
		}else{
			// Cancels any load already running, so only one request feeds the proxy.
			StopAllCoroutines();
			StartCoroutine(loadCor());
		}
    }

	IEnumerator loadCor()
	{
        // The random query value makes each request URL differ.
        WWW www = new WWW(URL + "?ran=" + UnityEngine.Random.Range(0, 1.0f));
		yield return www;
		if(string.IsNullOrEmpty( www.error)){
			onLoaded( www.text);
		}else{
            Debug.Log(www.error);
		}
        // Runs after both success and failure, then clears the callback so it fires once. The
        // local Resources path does not call it.
        if(callBack!=null){
            callBack();
            callBack = null;
        }
	}

	void onLoaded(string xml)
	{
        EventConfProxy.instance.initData(xml);
	}

    public void retry(Action callBack)
    {
        this.callBack = callBack;
        startLoad();
    }
}
