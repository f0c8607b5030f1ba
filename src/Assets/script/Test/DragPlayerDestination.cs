/*
 * Lets the user drag an arrow on the ground from a teammate to choose where that teammate runs
 * once the ball is shot. Every instance registers itself in a static list, and the static
 * draingTarget lets only one drag run at a time. Update hides the arrow until a ball is ready,
 * while its player holds the ball, and after the shot. Otherwise it starts a drag only for the
 * visible indicator nearest the mouse, projects the mouse onto the y=0 plane, clamps the point
 * with fixEndPos and draws it with updateLine. A long enough drag sets haveTargetPos, and after
 * the shot LateUpdate passes _endPos to a new PlayerRunDestinationAIChecker on the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragPlayerDestination : MonoBehaviour
{
	private Camera cam;
	private LineRenderer _lineRender;
	private GameObject _startCircle;
	private GameObject _endCircle;
	private float _circleRadius = 2.2f;
	private float _colliderRadius = 3f;
	private float _minDragDis = 1.5f;
	private GameObject targetPlayer;
	private bool _isDown;
	private Vector3 _downPos;
	private Vector3 _endPos;
	private bool _isDraging;
	/// <summary>
	/// Lifts the line and circles 0.1 units above the ground plane.
	/// </summary>
	private Vector3 aliitleBitHigh = Vector3.up * 0.1f;
	private Material _lineRenderMat;
	private string _mainTex = "_MainTex";
	private float _alpha = 1;
	private float scrollSpeed = 1f;
	private bool haveTargetPos;
	private Plane _plane = new Plane(Vector3.up, Vector3.zero);
	/// <summary>
	/// Filled in Awake and emptied in OnDestroy; isNearestTarget and isDragingPlayer search it
	/// across all instances.
	/// </summary>
	private static List<DragPlayerDestination> list = new List<DragPlayerDestination>();
	/// <summary>
	/// The instance holding the current drag. While it is non-null, no other instance can start a
	/// drag.
	/// </summary>
	private static DragPlayerDestination draingTarget = null;
	public static DragPlayerDestination create(GameObject targetPlayer)//拖动任意一个球员
	{	
		GameObject s = Resources.Load<GameObject>("prefabs/DragPlayerDestination");
		// The indicator is parented to the player at local zero, so it moves with the player.
		GameObject result = GameObject.Instantiate(s) as GameObject;
		result.transform.parent = targetPlayer.transform;
		result.GetComponent<DragPlayerDestination>().targetPlayer = targetPlayer;
		result.transform.localPosition = Vector3.zero;
		return result.GetComponent<DragPlayerDestination>();
	}
	void Awake()
	{
		list.Add(this);
	}
	void Start()
	{
		// getXZPoint needs this camera, so no projection works before Start has run.
		cam = InitScene.instance.enableCam.GetComponent<Camera>();
		_lineRender = this.GetComponentInChildren<LineRenderer>();
		_startCircle = this.transform.Find("circle1").gameObject;
		_endCircle = this.transform.Find("circle2").gameObject;
		_startCircle.transform.localScale = Vector3.one * _circleRadius;
		_endCircle.transform.localPosition = _startCircle.transform.localPosition = aliitleBitHigh;
		// Must come after the children are found, because the setter switches them on and off.
		visible = false;
	}
	/// <summary>
	/// The setter shows or hides the line and both circles together and records the flag.
	/// </summary>
	private bool _visible = true;
	private bool visible
	{
		get
		{
			return _visible;
		}
		set
		{
			_lineRender.gameObject.SetActive(value);
			_startCircle.gameObject.SetActive(value);
			_endCircle.gameObject.SetActive(value);
			_visible = value;
		}
	}
	public Material lineRenderMat
	{
		get
		{
			// Fetched once and cached, so the texture scrolling in updateLine always edits the
			// same material.
			if (_lineRenderMat == null && _lineRender != null) {
				_lineRenderMat = _lineRender.material;
			}
			return _lineRenderMat;
		}
	}
	//check this is nearest indicator of mouse position every frame
	void Update()
	{
		if (GameSession.instance.isFirstBallReady == false)
		{
			visible = false;	
			return;
		}
		if (GameSession.instance.HoldingBallTeamMate == targetPlayer)
		{
			visible = false;
			return;
		}
		if (GameSession.instance.shooted)
		{
			visible = false;
			return;
		}

		visible = true;
		// A drag begins only if no instance is dragging, the button was pressed this frame, the
		// mouse is within _colliderRadius and this is the nearest visible indicator. _downPos is
		// the player's position flattened to y=0.
		if (draingTarget == null && Input.GetMouseButtonDown(0) && isOnTarget() && isNearestTarget)
		{
			_downPos = transform.position;
			_downPos.y = 0;
			_isDown = true;
			_isDraging = false;
			draingTarget = this;
			haveTargetPos = false;
			_endPos = _downPos;
		}
		// A press turns into a drag once the mouse moves more than 0.5 units on the ground. A
		// plain click never sets _isDraging, so onEndDrag is skipped.
		if (_isDown && Vector3.Distance(getXZPoint(Input.mousePosition), _downPos) > 0.5f)
		{
			_isDraging = true;
		}
		if (_isDraging && _isDown)
		{
			_endPos = getXZPoint(Input.mousePosition);
			_endPos = fixEndPos(_endPos);
		}
		// Every instance resets on release, so draingTarget is cleared even if another instance
		// owned the drag.
		if (Input.GetMouseButtonUp(0))
		{
			if (_isDraging)
			{
				onEndDrag();
			}
			_isDown = false;
			_isDraging = false;
			draingTarget = null;
		}
		updateLine();
		updateEndIndicator();
	}
	private void updateEndIndicator()
	{
		// Turns the end circle toward the camera. Zeroing y keeps it upright.
		Vector3 targetForward = InitScene.instance.enableCam.transform.position - _endCircle.transform.position;
		targetForward.y = 0;
		_endCircle.transform.forward = targetForward.normalized;
	}
	void LateUpdate()
	{
		// Any earlier checker is removed first, so the player keeps only the latest destination.
		// The flags reset, so each drag is handed over once.
		if (GameSession.instance.shooted && GameSession.instance.isFirstBallReady && haveTargetPos)
		{
			if (targetPlayer.GetComponent<PlayerRunDestinationAIChecker>() != null)
			{
				Destroy(targetPlayer.GetComponent<PlayerRunDestinationAIChecker>());
			}
			targetPlayer.AddComponent<PlayerRunDestinationAIChecker>().endPos = _endPos;
			haveTargetPos = false;
			_endPos = transform.position;
		}
	}
	/// <summary>
	/// Caps z at 0.6 before the door, then keeps x 0.5 inside the camera's bounds at that z. For
	/// example, if getMaxX(z) is 10 and x is 12, x becomes 9.5.
	/// </summary>
	private Vector3 fixEndPos(Vector3 pos)
	{
		if (pos.z > GameConfig.doorPos.z - 0.6f)
		{
			pos.z = GameConfig.doorPos.z - 0.6f;
		}
		ACam cam = InitScene.instance.enableCam;
		float fixAmount = 0.5f;
		if (pos.x > cam.getMaxX(pos.z) - fixAmount)
		{
			pos.x = cam.getMaxX(pos.z) - fixAmount;
		}
		else if (pos.x < cam.getMinX(pos.z) + fixAmount)
		{
			pos.x = cam.getMinX(pos.z) + fixAmount;
		}
		else if (pos.z < cam.minZ + fixAmount)
		{
			pos.z = cam.minZ + fixAmount;
		}
		return pos;
	}
	/// <summary>
	/// Returns true when this is the visible indicator nearest the mouse's ground point. The
	/// comparison is strict, so a tie goes to the instance earlier in the list.
	/// </summary>
	private bool isNearestTarget
	{
		get
		{
			if (list.Count == 0)
			{
				return false;
			}
			Vector3 worldPos = getXZPoint(Input.mousePosition);
			float dis = 1000000f;
			DragPlayerDestination targt = null;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].visible == false)
				{
					continue;
				}
				float temp = Vector3.Distance(worldPos, list[i].transform.position);
				if (temp < dis)
				{
					dis = temp;
					targt = list[i];
				}
			}
			return targt == this;
		}
	}
	/// <summary>
	/// True when the indicator is visible and the mouse's ground point is within 3 units of it.
	/// </summary>
	public bool isOnTarget()
	{
		if (visible)
		{
			if (Vector3.Distance(transform.position, getXZPoint(Input.mousePosition)) <= _colliderRadius)
			{
				return true;
			}
		}
		return false;
	}
	private void onEndDrag()
	{
		// Drags shorter than 1.5 units set no target. The press already cleared haveTargetPos, so
		// nothing is sent.
		if (Vector3.Distance(_downPos, _endPos) >= _minDragDis)
		{
			haveTargetPos = true;
			Debug.Log(_endPos);
		}
	}
	/// <summary>
	/// The line starts at _circleRadius/1.7, about 1.29 units, from the start and ends 0.3 short of
	/// the end. For a start of (0,0,0) and an end of (0,0,5), it runs from (0,0.1,1.29) to
	/// (0,0.1,4.7). The texture repeats once per unit and scrolls with time.
	/// </summary>
	private void updateLine()
	{
		Vector3 dir = _endPos - _downPos;
		float dis = dir.magnitude;
		dir.y = 0;
		dir = dir.normalized;
		_lineRender.SetPosition(0, _downPos + dir * _circleRadius / 1.7f + aliitleBitHigh);
		_lineRender.SetPosition(1, _endPos - dir * 0.3f + aliitleBitHigh);//和end大概相同
		_lineRender.enabled = dis >= _minDragDis;
		if (dis >= _minDragDis)
		{
			_endCircle.gameObject.SetActive(true);
			_endCircle.transform.position = _endPos + aliitleBitHigh;
		}
		else
		{
			_endCircle.gameObject.SetActive(false);
		}
		
		if (_lineRender.enabled) {
			Vector2 offset = new Vector2(Mathf.Repeat(-Time.time * scrollSpeed, 1), 0);
			lineRenderMat.SetTextureOffset(_mainTex, offset);
			lineRenderMat.mainTextureScale = new Vector2(dis / 1, 1);
		}
		// Spins the start circle by 1 degree each frame.
		_startCircle.transform.Rotate(Vector3.up, 1f);
	}
	/// <summary>
	/// Returns where the mouse ray crosses the horizontal plane through the origin.
	/// </summary>
	private Vector3 getXZPoint(Vector3 mousePos)
	{
		Ray ray = cam.ScreenPointToRay(mousePos);
        float dist;
        _plane.Raycast(ray, out dist);
        return ray.GetPoint(dist);
	}
	void OnDestroy()
	{
		list.Remove(this);
		// Clearing the drag owner keeps a destroyed instance from blocking every other instance.
		draingTarget = null;
	}
	public static bool isDragingPlayer  /// 判断此时位置是否是可拖动球员的位置
	{
		get
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].isOnTarget())
				{
					return true;
				}
			}
			return false;
		}
	}
}
