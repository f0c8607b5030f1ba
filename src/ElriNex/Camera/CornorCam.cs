/*
 * Drives a corner-view camera. init slides the camera along z relative to the door, then derives
 * the ground bounds _minX, _maxX, _minZ and _maxZ from where the viewport corners land, mirrored
 * for the right-hand camera. Update waits out a short hold, then hands control to InitScene's
 * forward camera when the session conditions are met and the ball's x lies in a band around the
 * door. putBall places the ball from level data, or beside the door on corner levels, and records
 * where it ends up.
 */
using UnityEngine;

public class CornorCam : ACam
{
	Camera _cam;
	Quaternion _orgQuaternion;
	float _orgOrthographicSize;
    float _startTime;

	public bool isLeftCam = true;


	public override void init(){
        
        this._cam = GetComponent<Camera>();
		this._orgOrthographicSize = this._cam.orthographicSize;
		this._orgQuaternion = _cam.transform.rotation;

		Vector3 tPos = transform.position;
		// Although named as a height, this is the view width (orthographicSize * aspect * 2); with
		// size 10 and aspect 1.5 it is 30, so the camera z becomes door z - 12.
		float camH = this._cam.orthographicSize * this._cam.aspect *2;


		float tz = door.transform.position.z - camH /2 + 3;
		tPos.z = tz;

		transform.position = tPos;


		// Viewport corners (0,0) and (1,1) projected to world give the visible extent: for the
		// left camera bottom-left sets min x and max z (capped at the door's z), and top-right
		// sets max x and min z.
		Vector3 leftBotProt = getWorldPosByViewPort(_cam,new Vector3(0f,0f,0f));
		Vector3 rightTopProt = getWorldPosByViewPort(_cam,new Vector3(1f,1f,0f));
		Vector3 doorPos = door.transform.position;
		
		_minX = leftBotProt.x;
		_maxZ = Mathf.Min(doorPos.z,leftBotProt.z);
		_minZ = rightTopProt.z;
		_maxX = rightTopProt.x;

		// The right-hand camera sees the mirrored layout, so the corners swap roles and x is also
		// kept within 34 units either side of the door.
		if (!isLeftCam) {
			_minX = Mathf.Max(doorPos.x - 34,rightTopProt.x);
			_maxZ = Mathf.Min(doorPos.z,rightTopProt.z);
			_minZ = leftBotProt.z;
			_maxX = Mathf.Min(doorPos.x + 34, leftBotProt.x);
		}
		
		
		base.init();
	}

	void Update(){
        // _startTime stays 0 until the first winning frame, so the 0.5 s hold below also applies
        // while Time.time is under 0.5; after a win it delays everything that follows by half a
        // second.
        if (GameSession.instance.isWin && _startTime == 0) {
            _startTime = Time.time;
        }

        if (Time.time - _startTime < 0.5f) {
            return;
        }


        if (GameSession.mode == GameMode.LEAGUE && this._cam != null && this._cam.enabled ) {
			
			if (GameSession.instance.isWin && GameSession.instance.HoldingBallTeamMate != null) {
				Vector3 centerWorldPos = getWorldPosByViewPort (_cam, new Vector3 (0.5f, 0.5f, 0.5f));
				Vector3 diff = centerWorldPos - transform.position;
				Vector3 targetPos = GameSession.instance.HoldingBallTeamMate.transform.position;
				Vector3 moveTargetPos = targetPos - diff;
				moveTargetPos.y = transform.position.y;
			}
            
		}

		//进入射门第四阶段，当前相机是角落面， 持球人不是机器人，进球状态, 射门时//前相机状态, 切换到正面相机////当持球人是机器人时，评价被机器人抢到//当踢到对方队员，且两个人相距5m//当相机处于单打模式
		if (!GameSession.instance.shooted && this._cam != null && this._cam.enabled && GameSession.instance.HoldingBallTeamMate != null && !GameSession.instance.isPlayerNotShooted) {
			switchToForwardCam();
		}
		
	}

	
	//使用场景 - 
	//进入射门第四阶段，当前相机是角落面， 持球人不是机器人，进球状态, 射门时//前相机状态, 切换到正面相机////当持球人是机器人时，评价被机器人抢到//当踢到对方队员，且两个人相距5m//当相机处于单打模式
	void switchToForwardCam(){

		Camera forwardCam = InitScene.instance.forwardCam.GetComponent<Camera>();
		float disH = forwardCam.orthographicSize * 2 * forwardCam.aspect ;
		// leftPos = door x - 5.9 + disH and rightPos = door x + 5.9 - disH; with disH 20 the band
		// is door x ± 14.1, and when disH is below 5.9 the band is empty and no switch happens.
		float leftPos = door.transform.position.x - 3.9f - 2f + disH/2 + disH/2 ;
		float rightPos = door.transform.position.x + 3.9f + 2f - disH/2 - disH/2 ;

		if (ball.transform.position.x > rightPos) {
			
			if (ball.transform.position.x < leftPos) {
				// The forward camera becomes InitScene's active camera and is enabled and
				// initialised before this camera, this component and its light are switched off.
				InitScene.instance.enableCam = InitScene.instance.forwardCam;
				
				InitScene.instance.enableCam.GetComponent<Camera>().enabled = true;
				InitScene.instance.enableCam.light.enabled = true;
				InitScene.instance.enableCam.init();

				this.GetComponent<Camera>().enabled = false;
				this.enabled = false;
				this.light.enabled = false;



				Vector3 c = InitScene.instance.enableCam.transform.position;
				// The forward camera's starting x is picked by which side of the door's ±3.9 span
				// the ball is on, and its bounds are recomputed after that.
				if (ball.transform.position.x > door.transform.position.x + 3.9f) {
					InitScene.instance.enableCam.GetComponent<ForwardCam>().setInitPosForX(ForwardCamType.RIGHT);
				} else if (ball.transform.position.x  < door.transform.position.x - 3.9f){
					InitScene.instance.enableCam.GetComponent<ForwardCam>().setInitPosForX(ForwardCamType.LEFT);
				}else {
					InitScene.instance.enableCam.GetComponent<ForwardCam>().setInitPosForX(ForwardCamType.MIDDLE);
				}
				InitScene.instance.enableCam.GetComponent<ForwardCam>().getBoundary();
			}
		}
	}

	//没改相机前的一个使用逻辑
	public bool canSwitchToForwardCam(){
		Camera forwardCam = InitScene.instance.forwardCam.GetComponent<Camera>();
		float disH = forwardCam.orthographicSize * 2 * forwardCam.aspect ;
		float leftPos = door.transform.position.x - 3.9f - 2f + disH/2 + disH/2 ;
		float rightPos = door.transform.position.x + 3.9f + 2f - disH/2 - disH/2 ;

		if (ball.transform.position.x > rightPos) {

			if (ball.transform.position.x < leftPos) {

				return true;

			}
		}
		return false;
	}

	public override void putBall(GameObject door,GameObject ball){
		// The ball is raised by half its rendered height so it rests on the surface at the level's
		// ratio position.
		ball.transform.position = ratioToPos(levelData.ballPos) + Vector3.up * ball.GetComponent<MeshRenderer>().bounds.size.y * 0.5f ;
		// Corner levels replace that position: the ball goes 33.5 units left or right of the door
		// and 0.5 in front of it, with y set to half its height.
		if (levelData.isCornor) {
			if (isLeftCam) {
				ball.transform.position = new Vector3 (door.transform.position.x - 34 + 0.5f, ball.GetComponent<MeshRenderer>().bounds.size.y * 0.5f , door.transform.position.z - 0.5f);
			} else {
				ball.transform.position = new Vector3 (door.transform.position.x + 34 - 0.5f, ball.GetComponent<MeshRenderer>().bounds.size.y * 0.5f, door.transform.position.z  - 0.5f);
			}
		}
		// The final placement, after any corner override, is copied into GameSession.realBallPos.
		GameSession.instance.realBallPos = ball.transform.position;
	}

	

	public override bool isCornorCam { 
		get{ 
			//关卡类型
			return true;
		}
	}
	
}
