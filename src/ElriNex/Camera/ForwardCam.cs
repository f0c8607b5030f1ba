using UnityEngine;

//the camera behind the ball, looking at the goal: it moves aside as the level's ForwardCamType says, and the
//ground it sees bounds the play
public class ForwardCam : ACam
{
	public override void init ()
	{
		setInitPosForX (levelData.forwardCamType);
		getBoundary ();
		base.init ();
	}

	//MIDDLE faces the goal; LEFT and RIGHT move the view aside as far as keeps the far post 2 m inside it
	public void setInitPosForX (ForwardCamType type)
	{
		if (type == ForwardCamType.RANDOM) {
			type = (ForwardCamType)Random.Range (0, 3);
		}
		Camera cam = GetComponent<Camera> ();
		float offset = Mathf.Max (0, cam.orthographicSize * cam.aspect - 3.9f - 2f);
		Vector3 pos = transform.position;
		pos.x = door.transform.position.x;
		if (type == ForwardCamType.LEFT) {
			pos.x -= offset;
		} else if (type == ForwardCamType.RIGHT) {
			pos.x += offset;
		}
		transform.position = pos;
	}

	public void getBoundary ()
	{
		Camera cam = GetComponent<Camera> ();
		Vector3 leftBot = getWorldPosByViewPort (cam, new Vector3 (0, 0, 0));
		Vector3 rightTop = getWorldPosByViewPort (cam, new Vector3 (1, 1, 0));
		_minX = leftBot.x;
		_maxX = rightTop.x;
		_minZ = leftBot.z;
		_maxZ = Mathf.Min (door.transform.position.z, rightTop.z);
	}

	//the level's spot; a penalty's is 11 m before the middle of the goal
	public override void putBall (GameObject door, GameObject ball)
	{
		Vector3 pos = levelData.isPenalty ? door.transform.position + Vector3.back * 11 : ratioToPos (levelData.ballPos);
		ball.transform.position = pos + Vector3.up * ball.GetComponent<MeshRenderer> ().bounds.size.y * 0.5f;
		GameSession.instance.realBallPos = ball.transform.position;
	}
}
