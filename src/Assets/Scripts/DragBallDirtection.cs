using UnityEngine;

//the player's aim and shot: press on the pitch, pull back (the ball flies the other way, the longer the pull the
//harder), release to shoot through Shoot.shoot. The tutorial drives it with onStartDrag/refreshView (not a real drag).
public class DragBallDirtection : MonoBehaviour
{
	public GameObject ball;
	public GameObject arrow;
	public bool isDragingBall;
	public bool isRealDrag;
	public float maxDragDis = 7f;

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
		if (_isDone || GameSession.isReplay || GameSession.instance.shooted || GameSession.instance.isEnd || Time.timeScale == 0) {
			return;
		}
		if (Input.GetMouseButtonDown (0)) {
			onStartDrag (getDownPos (Input.mousePosition), true);
		}
		if (!isDragingBall || !isRealDrag) {
			return;
		}
		refreshView (getDownPos (Input.mousePosition));
		if (Input.GetMouseButtonUp (0)) {
			release ();
		}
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
