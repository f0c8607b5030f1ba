/*
 * Draws a dashed aim line while the ball is being dragged, and only when an equipped shoe has
 * canAim. In each LateUpdate during a drag, the start point is pushed ahead of the ball along the
 * shoot direction by power times (maxDragDis + 1). The end point is power times maxDis further on,
 * clipped at a boundary hit by a sphere cast the width of the ball. refreshView moves both points
 * to ball height and sets the scroll speed.
 */
using UnityEngine;

public class ShootDirection : MonoBehaviour
{
    GameObject dashLinePrefab;
    GameObject _dashLine;
    DragBallDirtection _dbd;
    float _ballRadius = 1;
    public float maxDis = 50;
    // Use this for initialization
    void Start()
    {
        if (ShoesBuff.canAim)
        {
            dashLinePrefab = Resources.Load<GameObject>("dashline/DashLine");
            _dashLine = Instantiate(dashLinePrefab);
            _dashLine.transform.SetParent(transform.parent);
        }
        _dbd = GetComponent<DragBallDirtection>();
        // Half the collider's width is used as the sweep radius, so the line stops where the ball
        // itself would touch the boundary.
        _ballRadius = _dbd.ball.GetComponent<Collider>().bounds.size.x / 2;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (_dbd.isDragingBall)
        {
            Vector3 startPos = _dbd.ball.transform.position;
            // Scaling by powerPercent moves the line's start further out as the drag gets
            // stronger.
            startPos += GameSession.instance.shootDir * GameSession.instance.powerPercent * (_dbd.maxDragDis + 1);
            startPos.y = 0.2f;
            Vector3 endPos = startPos + GameSession.instance.shootDir * GameSession.instance.powerPercent * maxDis;
            endPos.y = 0.3f;
            Ray ray = new Ray();
            ray.origin = startPos;
            ray.direction = GameSession.instance.shootDir;
            RaycastHit[] hits = Physics.SphereCastAll(ray, _ballRadius, maxDis, 1 << LayerMask.NameToLayer("boundary"));
            foreach (RaycastHit rh in hits)
            {
                if (rh.collider.gameObject.layer == LayerMask.NameToLayer("boundary"))
                {
                    endPos = rh.point;
                    break;
                }
            }
            refreshView(startPos, endPos);
            if (_dashLine != null)
            {
                _dashLine.SetActive(true);
            }
        }
        else
        {
            if (_dashLine != null)
            {
                _dashLine.SetActive(false);
            }
        }
    }

    void refreshView(Vector3 p1, Vector3 p2)
    {
        p1.y = _dbd.ball.transform.position.y;
        p2.y = p1.y;
        // Once the start point is at or past the goal's z position, the line collapses to a point.
        if(p1.z >= GameConfig.doorPos.z)
        {
            p2 = p1;
        }
        if (_dashLine != null)
        {
            _dashLine.GetComponent<DashLine>().setPos(p1, p2);
        }
        if (_dbd.isRealDrag)
        {
            if (_dashLine != null)
            {
                _dashLine.GetComponent<DashLine>().scrollSpeed = GameSession.instance.powerPercent * 7;
            }
        }
        else
        {
            if(_dashLine != null)
            {
                // Tutorial scroll speeds are fixed. After multiplying by 7, levels 1, 2 and 3
                // scroll at 5, 6 and 4, and any other tutorial value scrolls at 6.
                _dashLine.GetComponent<DashLine>().scrollSpeed = powerPercentForTuto  * 7;
            }
        }
    }

    float powerPercentForTuto
    {
        get
        {
            int tuto = LevelManager.instance.getDataByLevel(GameSession.level).tuto;
            if(tuto == 1)
            {
                return 5 / 7f;
            }
            if (tuto == 2)
            {
                return 6 / 7f;
            }
            if (tuto == 3)
            {
                return 4 / 7f;
            }
            return 6 / 7f;
        }
    }
}
