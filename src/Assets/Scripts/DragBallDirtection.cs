using UnityEngine;

//the player's aim and shot: press on the pitch, pull back (the ball flies the other way, the longer the pull the
//harder), release to shoot through Shoot.shoot. Where the finger presses on the ball (within touchRadius of it) is where
//the foot strikes it (GameSession.touchPoint): below its middle lifts the ball, beside it curls it; a press farther off
//strikes the middle. The tutorial drives it with onStartDrag/refreshView (not a real drag).
public class DragBallDirtection : MonoBehaviour
{
	public GameObject ball;
	public GameObject arrow;
	public bool isDragingBall;
	public bool isRealDrag;
	public float maxDragDis = 7f;
	public float touchRadius = 1f;

	float powerPercent;
	Vector3 shootDir;
	Vector3 _downPos;
	bool _isDone;

	void Start ()
	{
		if (ball == null) {
			ball = KickSceneObjects.ball;
		}
	}

	Vector3 getDownPos (Vector3 screenPos)
	{
		Ray ray = InitScene.instance.enableCam.GetComponent<Camera> ().ScreenPointToRay (screenPos);
		RaycastHit hit;
		Physics.Raycast (ray, out hit, float.MaxValue, 1 << LayerMask.NameToLayer ("ground"));
		Vector3 result = hit.point;
		result.y = ball.transform.position.y;
		return result;
	}

	void Update ()
	{
		//the ball is away: a team-mate who gets it waits for the next drag
		if (_isDone && GameSession.instance.shooted) {
			_isDone = false;
		}
		if (_isDone || GameSession.isReplay || GameSession.instance.shooted || GameSession.instance.isEnd || Time.timeScale == 0) {
			return;
		}
		//a press on a team-mate that the dragTeammate shoes let the player send somewhere is his drag, not the ball's
		if (Input.GetMouseButtonDown (0) && !DragPlayerDestination.isDragingPlayer) {
			onStartDrag (getDownPos (Input.mousePosition), true);
			GameSession.instance.touchPoint = getTouchPoint (_downPos);
		}
		if (!isDragingBall || !isRealDrag) {
			return;
		}
		refreshView (getDownPos (Input.mousePosition));
		if (Input.GetMouseButtonUp (0)) {
			release ();
		}
	}

	//the press's offset on the ground from the ball's picture: right of it is x, up the screen is y
	Vector3 getTouchPoint (Vector3 pos)
	{
		Transform cam = InitScene.instance.enableCam.transform;
		Vector3 offset = pos - getDownPos (cam.GetComponent<Camera> ().WorldToScreenPoint (ball.transform.position));
		if (offset.magnitude > touchRadius) {
			return Vector3.zero;
		}
		Vector3 up = Vector3.ProjectOnPlane (cam.forward, Vector3.up).normalized;
		return new Vector3 (Vector3.Dot (offset, cam.right), Vector3.Dot (offset, up), 0) / touchRadius;
	}

	public void onStartDrag (Vector3 pos, bool isRealDrag)
	{
		_downPos = pos;
		isDragingBall = true;
		this.isRealDrag = isRealDrag;
	}

	//the pull from where the drag started: its opposite is the shot's direction, its length (up to maxDragDis) the power
	public void refreshView (Vector3 pos)
	{
		pos.y = _downPos.y;
		float dis = Mathf.Min (maxDragDis, Vector3.Distance (_downPos, pos));
		Vector3 dir = -(pos - _downPos).normalized;
		dir.y = 0;
		shootDir = dir;
		powerPercent = dis / maxDragDis;
		Vector3 height = Vector3.up * 0.1f;
		LineRenderer line = GetComponent<LineRenderer> ();
		if (line != null) {
			line.enabled = powerPercent > 0;
			line.SetPosition (0, ball.transform.position + height);
			line.SetPosition (1, ball.transform.position + height + dir * dis);
		}
		if (arrow != null) {
			arrow.SetActive (powerPercent > 0);
			arrow.transform.position = ball.transform.position + height + dir * dis;
		}
		if (powerPercent > 0 && isRealDrag) {
			GameSession.instance.shootDir = shootDir;
			GameSession.instance.powerPercent = powerPercent;
		}
	}

	public void reset ()
	{
		isDragingBall = false;
		powerPercent = 0;
		if (GetComponent<LineRenderer> () != null) {
			GetComponent<LineRenderer> ().enabled = false;
		}
		if (arrow != null) {
			arrow.SetActive (false);
		}
	}

	void release ()
	{
		float power = powerPercent;
		reset ();
		if (power == 0) {
			return;
		}
		_isDone = true;
		GameSession.instance.shootDir = shootDir;
		GameSession.instance.powerPercent = power;
		GameSession.instance.powerAndDirSelected = true;
		GameSession.instance.playerControlTime++;
		ball.GetComponent<Shoot> ().shoot (shootDir, power, GameSession.instance.touchPoint);
	}
}
