/*
 * Shows the wind on a panel. Wind comes from replay data during replays and from the level
 * otherwise, and the panel hides itself when there is none. The arrow is turned about z by the
 * angle of the wind's x and z parts, and the fan spins faster with stronger wind.
 */
using UnityEngine;

public class WindPanel : MonoBehaviour
{

    public Vector3 windVel;

    public GameObject arrow;

    public GameObject fan;
    private float _magnitude;

    private Quaternion _targetQ;
    // Use this for initialization
    void Start ()
    {
        windVel = Vector3.zero;
        
        if (GameSession.isReplay)
        {
            windVel = ReplayManager.data.windVel;
        }
        else
        {
            windVel = LevelManager.instance.getDataByLevel(GameSession.level).windVel;   
        }
        
        _magnitude = windVel.magnitude;
        // Example: wind (0, 0, 3) gives atan2(3, 0) = 90°, and the fan turns 3 × 110 = 330 degrees
        // per second.
        _targetQ = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(windVel.z, windVel.x) * Mathf.Rad2Deg));
        arrow.transform.localRotation = _targetQ;
        gameObject.SetActive(_magnitude>0);
    }
    // Update is called once per frame
    void Update()
    {
        fan.transform.Rotate(Vector3.forward, _magnitude * Time.deltaTime * 110);
    }
}
