/*
 * Destroys its own game object when LeagueSession raises onItemViewShow, and removes the handler
 * when destroyed so the session keeps no stale subscriber.
 */
using UnityEngine;

public class DestroyWhenItemViewShow : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
        LeagueSession.instance.onItemViewShow += onItemViewShow;
	}

    void onItemViewShow()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        if (LeagueSession.hasInstance)
        {
            LeagueSession.instance.onItemViewShow -= onItemViewShow;
        }
    }
}
