/*
 * Added to a player, this component sends its rigidbody upward at 5 units per second just above
 * ground level. It then adds extra downward velocity every physics step and removes itself once
 * the player is grounded.
 */
using UnityEngine;

public class DaoGuaHelper : MonoBehaviour
{
    private Rigidbody _rig;
    private BasePlayer _basePlayer;
    private float _startTime;
    public DaoGuaHelper()
    {
        
    }

    private void Start()
    {
        _basePlayer = GetComponent<BasePlayer>();
        _rig = GetComponent<Rigidbody>();
        _startTime = Time.time;
        _rig.velocity = Vector3.up*5f;
        _rig.MovePosition(Vector3.up * 0.1f + new Vector3(transform.position.x,0, transform.position.z));
    }

    void FixedUpdate()
    {
        // The 0.25 s wait keeps the component from removing itself on the first steps while the
        // player is still on the ground.
        if (_basePlayer.ground&&Time.time-_startTime>0.25f) {
            Destroy(this);
        }
        else {
            _rig.velocity += Vector3.down * 0.2f;
        }
    }

}
