/*
 * Places the win effect 0.1 above the effect camera's orthographic half-height and hides its
 * particle child. In league mode outside replays, Update shows the particle once, the first frame
 * the session is won on a level that is neither pass nor dribble.
 */
using UnityEngine;

public class WinParticle : MonoBehaviour
{

    public Camera effectCam;
    private bool _isGoal;
    // Use this for initialization
    void Start ()
    {
        transform.position = new Vector3(0, effectCam.orthographicSize + 0.1f, 1);
        transform.Find("particle").gameObject.SetActive(false);
        
        if (GameSession.mode != GameMode.LEAGUE)
        {
            this.enabled = false;
        }
        
        if (GameSession.isReplay)
        {
            this.enabled = false;
        }
    }

    void Update()
    {
        // _isGoal makes sure the particle is switched on only once per object.
        if (!_isGoal && GameSession.instance.isWin && LevelManager.instance.getDataByLevel(GameSession.level).isPassOrDribble == false)
        {
            show();
            _isGoal = true;
        }
    }

    public void show()
    {
        transform.Find("particle").gameObject.SetActive(true);       
    }
}
