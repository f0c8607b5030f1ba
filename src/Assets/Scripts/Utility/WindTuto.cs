using UnityEngine;

/// <summary>
/// Shows a wind tutorial only on academy levels that are not dribble levels and have wind above 0,
/// and only once, since the pref key is saved as soon as it appears. It closes when the pointer is
/// held and dragged more than 30 pixels from where the press began.
/// </summary>
public class WindTuto : MonoBehaviour {
    private Vector3 _startPos = Vector3.zero;
    private bool _isDown;

    private string key = "wind_tuto1";
    // Use this for initialization
    void Start () {
        if (GameSession.mode != GameMode.ACADEMY)
        {
            Destroy(gameObject);
            return;
        }

        if (LevelManager.instance.getDataByLevel(GameSession.level).kickType == KickType.DRIBBLE)
        {
            Destroy(gameObject);
            return;
        }
        if (LevelManager.instance.getDataByLevel(GameSession.level).wind <= 0)
        {
            Destroy(gameObject);
            return;
        }
        
        if (PlayerPrefs.HasKey(key))
        {
            Destroy(gameObject);
            return;
        }
        // Saved at show time, so the tutorial stays hidden on later levels even if it is never
        // dismissed.
        PlayerPrefs.SetInt(key, 1);
        
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _startPos = Input.mousePosition;
            _isDown = true;
        }

        else if (Input.GetMouseButtonUp(0))
        {
            // Releasing resets the press; the drag distance is measured only while the button is
            // held.
            _isDown = false;
        }

        if (_isDown)
        {
            if (Vector3.Distance(_startPos, Input.mousePosition)>30)
            {
                Destroy(gameObject);
            }
        }
    }
}
