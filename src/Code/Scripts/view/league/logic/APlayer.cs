/*
 * Base behaviour for a player object that tracks whether it stands on the ground layer. Awake
 * needs a child named body with a SimpleAni and looks up the ground layer; touching that layer
 * sets ground and drops vertical velocity, leaving it clears ground.
 */
using UnityEngine;

public class APlayer : MonoBehaviour
{
    protected SimpleAni _ani;

    protected int groundLayer;
    public bool isKeeper;

    public virtual bool isFriend
    {
        get
        {
            return _isFriend;
        }
        set
        {
            _isFriend = value;
        }
    }

    protected bool _isFriend;

    public float maxSpd = 5;
    public bool canRotate = true;
    public bool ground = true;
    public bool disableAni;

    protected virtual void Awake()
    {
        _ani = transform.Find("body").GetComponent<SimpleAni>();
        groundLayer = LayerMask.NameToLayer("ground");
    }

    protected virtual void Start()
    {
    }
    

    protected virtual void OnCollisionEnter(Collision collision)
    {
        foreach (var item in collision.contacts)
        {
            if (item.otherCollider.gameObject.layer == groundLayer)
            {
                // Vertical speed is zeroed on landing so the body stops moving up or down; the
                // loop stops at the first ground contact.
                var v = GetComponent<Rigidbody>().velocity;
                v.y = 0;
                GetComponent<Rigidbody>().velocity = v;
                ground = true;
                break;
            }
        }
    }

    private void OnCollisionExit(Collision collisionInfo)
    {
        if (collisionInfo.transform.gameObject.layer == groundLayer)
        {
            ground = false;
        }
    }


}
