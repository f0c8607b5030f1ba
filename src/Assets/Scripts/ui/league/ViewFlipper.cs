/*
 * Snaps a horizontal ScrollRect so that one item of its SimpleVList sits under the center marker.
 * When a drag ends, handle picks the item whose child named center is horizontally closest to the
 * marker, stepping one item further for a quick flick. moveToDex then stores a target offset that
 * Update eases toward each frame, while setting currentRenderDex jumps straight to an item.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ViewFlipper : MonoBehaviour, IEndDragHandler, IBeginDragHandler
{
    private ScrollRect _scrollRect;
    private Vector3 _startPos = new Vector3();
    private int _currentRenderDex;
    private Vector2 _targetPos = new Vector2();
    private bool _needDamp;
    private float _startTime;
    public GameObject center;
    // Use this for initialization
    void Start()
    {
        _scrollRect = GetComponent<ScrollRect>();
    }

    private void handle(PointerEventData eventData)
    {
        SimpleVList vList = _scrollRect.content.GetComponent<SimpleVList>();
        if (vList.getRenderNum() == 0)
            return;
        int minDex = _currentRenderDex;
        // Starts above any real distance, so the first item always becomes the closest.
        float minDis = int.MaxValue;
        for (int i = 0, n = vList.getRenderNum(); i < n; i++)
        {
            Transform r = vList.getRender(i).transform.Find("center");
            Vector3 pos = r.TransformPoint(r.localPosition);
            Vector3 centerPos = center.transform.TransformPoint(center.transform.localPosition);
            float dis = Mathf.Abs(pos.x - centerPos.x);
            if (dis < minDis)
            {
                minDis = dis;
                minDex = i;
            }

        }
        float dis2 = 20;
        // A flick is a pointer move of more than 20 pixels within 0.35 seconds of the drag start;
        // leftward goes to the next item, rightward to the previous one. Out-of-range results are
        // clamped in moveToDex.
        if (Input.mousePosition.x - _startPos.x < -dis2 && Time.time - _startTime < 0.35f && eventData.dragging)
        {
            minDex++;
        }
        else if (Input.mousePosition.x - _startPos.x > dis2 && Time.time - _startTime < 0.35f && eventData.dragging)
        {
            minDex--;
        }

        moveToDex(minDex);

    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        handle(eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _needDamp = false;
        _startTime = Time.time;
        _startPos = Input.mousePosition;
    }

    internal virtual void onClick()
    {

    }

    public void moveToDex(int dex, bool directReach = false)
    {
        // The slide sound plays even when the list is empty and nothing moves.
        SoundManager.playSound(SoundManager.instance.slide,0.1f,1,5);

        SimpleVList vList = _scrollRect.content.GetComponent<SimpleVList>();
        if (vList.getRenderNum() == 0)
            return;
        float jobWidth = vList.getRenderSize().x;
        // Gap between the view's left edge and the position where an item would sit centered in
        // this view.
        float centerX = GetComponent<RectTransform>().rect.width / 2 - jobWidth / 2;
        dex = Mathf.Clamp(dex, 0, vList.getRenderNum() - 1);
        // Example: a 600 wide view with 200 wide items gives centerX 200, so an item at x 500
        // yields a target of 300 and an offsetMin.x of -300.
        float targetCenterX = vList.getRenderPos(dex).x - centerX;
        if (vList.getRenderNum() == 1)
        {
            targetCenterX = -dex;
        }

        Vector2 offset = vList.GetComponent<RectTransform>().offsetMin;
        offset.x = -targetCenterX;

        _scrollRect.StopMovement();


        _targetPos = offset;
        _needDamp = true;
        _currentRenderDex = dex;
        if (directReach)
        {
            // Jumps by normalized position instead, for example item 2 of 5 gives 0.5, and cancels
            // the easing.
            _scrollRect.horizontalNormalizedPosition = dex * 1f / (vList.getRenderNum() - 1);
            _needDamp = false;
            _scrollRect.StopMovement();
        }

    }

    public int currentRenderDex
    {

        get
        {
            return _currentRenderDex;
        }
        set
        {
            moveToDex(value, true);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (_needDamp)
        {
            SimpleVList vList = _scrollRect.content.GetComponent<SimpleVList>();
            // Closes a Time.deltaTime*10 fraction of the remaining gap each frame, then snaps
            // exactly once it is within 1 unit.
            vList.GetComponent<RectTransform>().offsetMin = Vector2.Lerp(vList.GetComponent<RectTransform>().offsetMin, _targetPos, Time.deltaTime * 10);
            if (Mathf.Abs(vList.GetComponent<RectTransform>().offsetMin.x - _targetPos.x) <= 1)
            {
                _needDamp = false;
                vList.GetComponent<RectTransform>().offsetMin = _targetPos;
            }


        }
    }
}
