/*
 * Spawns the players for a kick level from the current LevelData. put is the entry point. It first
 * creates the kicker, then the defensive wall, an optional corner defender, the teammates and the
 * opponents, tagging each as friend or foe and registering it in GameSession lists. Positions come
 * either from ratio vectors converted through the enabled camera or from geometry around the ball
 * and goal transforms. The kicker is the first entry put adds to teamMates, and the target-hint
 * methods treat index 0 as the kicker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PutPlayer : MonoBehaviour
{
	public Transform ball;
	public Transform door;
	public GameObject playerPrefab;
	public GameObject playerModelPrefab;

	/// <summary>
	/// Every player spawned from playerPrefab is added here; the display-only players from
	/// playerModelPrefab are not.
	/// </summary>
	List<GameObject> players = new List<GameObject>();

	bool haveKeeper;

	Camera cam;

	/// <summary>
	/// Looked up again on each access for GameSession.level, so every read reflects the current
	/// level.
	/// </summary>
	LevelData levelData
	{
		get{
			return LevelManager.instance.getDataByLevel (GameSession.level);
		}
	}

	public void put ()
	{
		haveKeeper = levelData.haveKeeper;

		cam = InitScene.instance.enableCam.GetComponent<Camera> ();

		// Must run before putTeamMate so the kicker sits in teamMates ahead of the friends.
		putFreeKicker();

		if (levelData.useModel) {
			putPlayerModelWall(levelData.playerWallNum);
		} else {
			putWall(levelData.playerWallNum);
		}

		if (levelData.isCornor) {
			putCornorPlayer ();
		}
        
        
		putTeamMate();

		if (levelData.useModel) {
			putPlayerModel();
		} else {
			putEnemey ();
		}


		// The hints use a 0.03 delay so they run after put returns, once teamMates holds the
		// kicker and every friend.
		if (levelData.isPass) {
			DelayCall.call (p => {
				putPassTargetHint ();
			}, 0.03f);
		}


        if (!levelData.isPassOrDribble && GameSession.mode == GameMode.LEAGUE) {
			DelayCall.call (p => {
				putShootTargetHint ();
			}, 0.03f);
		}
        

        if (!levelData.isDribble && GameSession.mode == GameMode.LEAGUE) {
			DelayCall.call (p => {
				putDragDestination ();
			}, 0.03f);
		}

	}

	/// <summary>
	/// Dribble levels get no teammates. On moving-ball levels, a friend whose ratio position passes
	/// one of the canMoveForward tests gets FriendPlayerMoveForwardAI with that ratio; every other
	/// friend gets FriendPlayerAI.
	/// </summary>
	void putTeamMate()
	{
		if (levelData.isDribble) {
			return;
		}
		for (int i = 0; i < levelData.friends.Count; i++) {
			var go = Instantiate (playerPrefab);
			if (!levelData.isBallStatic) {
				if (canMoveForwardInShootMode (levelData.friends [i]) || canMoveForwardInPassMode (levelData.friends [i]) || canMoveForwardInSideLine (levelData.friends [i])) {
					var ai = go.AddComponent<FriendPlayerMoveForwardAI> ();
					ai.posRatio = levelData.friends [i];
				} else {
					go.AddComponent<FriendPlayerAI> ();
				}
			} else {
				go.AddComponent<FriendPlayerAI> ();
			}

			players.Add (go);
			go.GetComponent<BasePlayer> ().isFriend = true;
			GameSession.instance.teamMates.Add (go);
			GameSession.instance.teamMatesAndBall.Add (go);
			go.transform.position = InitScene.instance.enableCam.ratioToPos (levelData.friends [i]);
			setRandomRotation (go);
		}
	}

	/// <summary>
	/// Picks the teammate farthest from the ball, and the &gt;= test lets later entries win ties.
	/// If that is the kicker at index 0, the last teammate is used instead. Example: with the
	/// kicker 0.5 m, A 10 m and B 20 m from the ball, B is chosen; with only the kicker in the
	/// list, the last entry is the kicker itself.
	/// </summary>
	void putPassTargetHint()
	{
		float max = 0;
		GameObject target = null;
		for (int i = 0; i < GameSession.instance.teamMates.Count; i++) {
			var p = GameSession.instance.teamMates [i].gameObject;
			var dis = Vector3.Distance (p.transform.position, ball.transform.position);
			if (dis >= max) {
				max = dis;
				target = p;
			}
		}

		if (target == null || target == GameSession.instance.teamMates [0]) {
			target = GameSession.instance.teamMates [GameSession.instance.teamMates.Count - 1];
		}

		if (target != null) {
			PassBallTarget.create (target);
			target.AddComponent<TargetPlayerFlag> ();
		}

	}

	/// <summary>
	/// Starts from the kicker. When ballPos.z is above 0.55, teammate 1 replaces it if it stands
	/// further along z.
	/// </summary>
	void putShootTargetHint()
	{
		GameObject target = GameSession.instance.teamMates [0];
		if (GameSession.instance.teamMates.Count >= 2 && levelData.ballPos.z > 0.55f) {
			if (GameSession.instance.teamMates [1].transform.position.z > GameSession.instance.teamMates [0].transform.position.z) {
				target = GameSession.instance.teamMates [1];
			}
		}
		if (target == GameSession.instance.teamMates [0]) {
			// Integer Random.Range excludes its upper bound, so this picks among indices 0 to
			// Count-2: three teammates give 0 or 1, and one teammate gives 0.
			target = GameSession.instance.teamMates [UnityEngine.Random.Range (0, GameSession.instance.teamMates.Count - 1)];
		}
		// Free kicks always mark the kicker, overriding both choices above.
		if (levelData.isFreeKick) {
			target = GameSession.instance.teamMates [0];
		}
		target.AddComponent<TargetPlayerFlag> ();
		// The shoot marker is created only when the level lists friends; the flag is added
		// regardless.
		if (levelData.friends.Count > 0) {
			ShootBallTarget.create (target);
		}

		// hitBall is set when the flagged player is the kicker or is the only teammate.
		if (GameSession.instance.teamMates.Count == 1 || target == GameSession.instance.teamMates [0]) {
			target.GetComponent<TargetPlayerFlag> ().hitBall = true;
		}
	}

	void putDragDestination()
	{
		// Runs only with the dragTeammate shoe buff, and gives every teammate, the kicker
		// included, a drag destination.
		if (!ShoesBuff.dragTeammate) {
			return;
		}
		for (int i = 0; i < GameSession.instance.teamMates.Count; i++) {
			DragPlayerDestination.create (GameSession.instance.teamMates [i]);
		}
	}

	/// <summary>
	/// Always false, so pass mode never makes a friend move forward.
	/// </summary>
	bool canMoveForwardInPassMode(Vector3 playerPosRatio)
	{
		return false;
	}

	/// <summary>
	/// Applies only on corner-camera levels: a friend at ratio z 0.5 or more moves forward, and one
	/// below 0.5 does not.
	/// </summary>
	bool canMoveForwardInSideLine( Vector3 playerPosRatio)
	{
		if (!levelData.isCornorCam) {
			return false;
		}
		if (playerPosRatio.z < 0.5f && playerPosRatio.z < 0.8f) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// True on normal levels only when three things hold: the friend is at ratio z 0.35 or more, no
	/// enemy lies within 0.5 and 45 degrees of the line from the friend toward the ratio origin,
	/// and at least one enemy has z no greater than the friend's.
	/// </summary>
	bool canMoveForwardInShootMode(Vector3 playerPosRatio)
	{
		if (!levelData.isNormal) {
			return false;
		}

		if (playerPosRatio.z < 0.35f) {
			return false;
		}
		

		// Blocking test. Example: a friend at (0.2, 0, 0.6) and an enemy at (0.1, 0, 0.3) point
		// the same way (angle 0) at a distance of about 0.32, so the friend is blocked.
		var index = levelData.enemeys.FindIndex (p => {
			Vector3 v1 = (Vector3.zero -playerPosRatio).normalized;//球到球门
			Vector3 v2 = (p - playerPosRatio).normalized;//敌人方向
						float dis = (p - playerPosRatio).magnitude;
						float angle = Mathf.Abs( Vector3.Angle(v1,v2));
						if(angle < 45 && dis <= 0.5f){
							return true;
						}
						return false;
					});

		// Stays -1 when every enemy is further along z than the friend, which also returns false.
		var indexOfcontests = levelData.enemeys.FindIndex (p => {
			return p.z <= playerPosRatio.z;
		});

		if(index >= 0 || indexOfcontests < 0){
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Skipped on dribble levels. Each enemy ratio becomes a player with EnemeyPlayerInitAI, added
	/// to players and GameSession.enemeys.
	/// </summary>
	void putEnemey()
	{
		if (levelData.isDribble) {
			return;
		}
		GameObject keeper = KickSceneObjects.keeper;
		for (int i = 0; i < levelData.enemeys.Count; i++) {
			var go = Instantiate (playerPrefab);
			players.Add (go);
			go.GetComponent<BasePlayer> ().isFriend = false;
			Vector3 pos = InitScene.instance.enableCam.ratioToPos (levelData.enemeys [i]);
			// An enemy landing within 1.5 m of an active keeper is pushed 1.5 m along x on the
			// side it is already on. Example: with the keeper at x 0, an enemy at x -0.4 ends at x
			// -1.9. An enemy exactly at the keeper's x goes toward +x.
			if (keeper != null && keeper.activeSelf && Vector3.Distance (keeper.transform.position, pos) < 1.5f) {
				pos += Vector3.right * 1.5f * (pos.x < keeper.transform.position.x ? -1 : 1);
			}
			// Lifted 0.05 above the converted position.
			go.transform.position = pos + Vector3.up*0.05f;
			setRandomRotation (go);
			go.AddComponent<EnemeyPlayerInitAI> ();
			GameSession.instance.enemeys.Add (go);
		}
	}

	/// <summary>
	/// Lines num players up across the ball-to-goal direction, centred 9.15 m from the ball toward
	/// the goal.
	/// </summary>
	public void putWall(int num)
	{
		Vector3 door = this.door.position;
		door.y = 0;
		Vector3 ball = this.ball.position;
		ball.y = 0;
		// Zeroing y on both points keeps the direction horizontal; it is then turned 90 degrees
		// about y so it runs along the wall.
		Vector3 dir = (door - ball).normalized;
		Vector3 startPos = this.ball.position + dir * 9.15f;
		dir = Quaternion.Euler (0, 90, 0) * dir;


		// Integer Random.Range(-2, 3) yields -2 to 2, so with num 5 the chosen index is 0 to 4,
		// clamped into the wall.
		int keeperIndex = Mathf.Clamp( num / 2 + UnityEngine.Random.Range (-2, 3), 0, num -1);

		for (int i = 0; i < num; i++) {
			var go = UnityEngine.Object.Instantiate (playerPrefab);
			// Spacing is the collider width times 1.6.
			float p = go.GetComponent<Collider> ().bounds.size.x;
			p *= 1.6f;
			var position = startPos + dir * p * i;
			// The net offset is (i - num/2) times p with float division; for num 3 and p 1, the
			// players sit at -1.5, -0.5 and 0.5 from the centre.
			position -= dir * p * num / 2;

			position.y = 0;

			// Jitter of up to 0.1 m toward or away from the goal.
			position += (door - ball).normalized * UnityEngine.Random.Range (-0.1f, 0.1f);


			// Players that would stand within 0.5 m of the goal's z or beyond are destroyed. The
			// wall can therefore end up shorter than num, and the keeperIndex player may be one of
			// those dropped.
			if(position.z < this.door.transform.position.z - 0.5f){
				go.transform.position = position;
				go.AddComponent<PlayerWallAI> ();
				if (i == keeperIndex && ShoesBuff.avoidBall) {
					go.GetComponent<PlayerWallAI> ().avoidBall = true;
				}
				go.GetComponent<BasePlayer> ().isFriend = false;
				players.Add (go);
				GameSession.instance.enemeys.Add (go);
			}else{
				UnityEngine.Object.Destroy(go);
			}

		}
	}

	/// <summary>
	/// Places one opposing player 3.9 m to the side of the goal and 0.85 m back in z, facing the
	/// ball; the side is -x for the left corner camera and +x otherwise.
	/// </summary>
	public void putCornorPlayer()
	{
		var pos = door.position;
		if (levelData.camType == CamType.LEFT_CORNOR) {
			pos += new Vector3(-3.9f,0,-0.85f);
		} else {
			pos += new Vector3(3.9f,0,-0.85f);
		}
		var go = UnityEngine.Object.Instantiate (playerPrefab);
		go.transform.position = pos;
		go.AddComponent<PlayerStandNearPostAI> ();
		go.GetComponent<BasePlayer> ().isFriend = false;
		players.Add (go);
		GameSession.instance.enemeys.Add (go);
		setTowardsBallRotation (go);
	}

	/// <summary>
	/// The friend goes 5 to 7 m along x from the kicker, on the side opposite the ball's x sign.
	/// The defender goes 5 to 6 m further in z, with up to 2 m of x spread and reactTime 1. The
	/// friend is added to teamMates but not to teamMatesAndBall.
	/// </summary>
	public void putFreeKickTeammateAndDefender(Vector3 kickerPos)
	{
		Vector3 posteammate = kickerPos;
		posteammate.y = 0;
		if (levelData.ballPos.x > 0) {
			posteammate.x -= 5 + new Randomor (Randomor.randomSeed).Range (0f, 2f);
		} else {
			posteammate.x += 5 + new Randomor (Randomor.randomSeed).Range (0f, 2f);
		}

		var go = UnityEngine.Object.Instantiate (playerPrefab);
		go.transform.position = posteammate;
		go.AddComponent<FriendPlayerAI> ();
		go.GetComponent<BasePlayer> ().isFriend = true;
		players.Add (go);
		GameSession.instance.teamMates.Add (go);
		setTowardsBallRotation (go);


		Vector3 pos = posteammate + new Vector3(new Randomor (Randomor.randomSeed).Range (-2f, 2f),0,new Randomor (Randomor.randomSeed).Range (5f, 6f));

		go = UnityEngine.Object.Instantiate (playerPrefab);

		go.transform.position = pos;
		go.AddComponent<PlayerStandNearPostAI>().reactTime = 1;
		go.GetComponent<BasePlayer> ().isFriend = false;
		players.Add (go);
		GameSession.instance.enemeys.Add (go);
		setTowardsBallRotation (go);
	}

	/// <summary>
	/// Same layout as putWall but with display models: tighter 1.05 spacing, 0.03 m jitter, no AI
	/// and no registration in players or GameSession. On pass levels with friends, the line is
	/// aimed at the first friend and placed 35 to 65 percent of the way from the ball to that
	/// friend.
	/// </summary>
	public void putPlayerModelWall(int num)
	{
		var length = 9.15f;
		Vector3 door = this.door.position;
		door.y = 0;
		Vector3 ball = this.ball.position;
		ball.y = 0;
		if (levelData.isPass && levelData.friends.Count > 0) {
			door = InitScene.instance.enableCam.ratioToPos (levelData.friends [0]);
			door.y = 0;
			var target = Vector3.Lerp (ball, door, UnityEngine.Random.Range(0.35f,0.65f));
			length = Vector3.Distance (target, ball);
		}


		Vector3 dir = (door - ball).normalized;
		Vector3 startPos = this.ball.position + dir * length;
		dir = Quaternion.Euler (0, 90, 0) * dir;
		for (int i = 0; i < num; i++) {
			var go = UnityEngine.Object.Instantiate (playerModelPrefab);
			float p = go.GetComponentInChildren<Collider> ().bounds.size.x;
			p *= 1.05f;
			var position = startPos + dir * p * i;
			position -= dir * p * num / 2;

			position.y = 0;

			position += (door - ball).normalized * UnityEngine.Random.Range (-0.03f, 0.03f);


			if(position.z < this.door.transform.position.z - 0.5f){
				go.transform.position = position;
				setTowardsBallRotation (go);
			}else{
				UnityEngine.Object.Destroy(go);
			}

		}
	}

	/// <summary>
	/// Places display models at each enemy ratio position, facing the ball, with no AI and no list
	/// registration.
	/// </summary>
	void putPlayerModel()
	{
		for (int i = 0; i < levelData.enemeys.Count; i++) {
			
			var go = Instantiate (playerModelPrefab);
			Vector3 pos = InitScene.instance.enableCam.ratioToPos (levelData.enemeys [i]);
			go.transform.position = pos;
			setTowardsBallRotation (go);
		}
	}

	/// <summary>
	/// Dribble levels get DribblingAI and static-ball levels FreeKickAI. When ballComeTime is
	/// nonzero, walled levels get DirectShootAI; otherwise an odd tutorial level or a 50 percent
	/// Randomor draw picks DirectShootAI, else RunToShootAI. Both remaining branches add
	/// DribbleKickAI.
	/// </summary>
	void putFreeKicker()
	{
		var go = Instantiate (playerPrefab);
		players.Add (go);
		go.GetComponent<BasePlayer> ().isFriend = true;
		if (levelData.isDribble) {
			go.AddComponent<DribblingAI> ();
		} else if (levelData.isBallStatic) {
			go.AddComponent<FreeKickAI> ();
		} else if (levelData.ballComeTime != 0) {
			if (GameSession.mode == GameMode.TUTORIAL) {
				if (GameSession.level % 2 == 1 || levelData.playerWallNum != 0) {
					go.AddComponent<DirectShootAI> ();
				} else {
					go.AddComponent<RunToShootAI> ();
				}
			} else {
				if (new Randomor(Randomor.randomSeed).Range(0f,1f) >= 0.5f || levelData.playerWallNum != 0) {
					go.AddComponent<DirectShootAI> ();
				} else {
					go.AddComponent<RunToShootAI> ();
				}
			}
		} else if (!levelData.ballNoDribble) {
			go.AddComponent<DribbleKickAI> ();
		} else {
			go.AddComponent<DribbleKickAI> ();
		}

		GameSession.instance.teamMates.Add (go);
		GameSession.instance.teamMatesAndBall.Add (go);
	}

	/// <summary>
	/// Faces the target horizontally toward the ball, then adds a yaw of -50 to 50 degrees from a
	/// Randomor seeded with |ball z| + |ball x|. Both distance branches set the same rotation.
	/// </summary>
	void setRandomRotation(GameObject target)
	{
		var v3 = ball.transform.position - target.transform.position;
		v3.y = 0;
		var quat = Quaternion.LookRotation (v3);
		quat *= Quaternion.Euler (new Vector3 (0, new Randomor(Mathf.Abs(ball.transform.position.z) +Mathf.Abs(ball.transform.position.x)).Range (-50f, 50f), 0));
		if (Vector3.Distance (target.transform.position, ball.transform.position) < 8) {
			target.transform.localRotation = quat;
		} else {
			target.transform.localRotation = quat;
		}
	}

	/// <summary>
	/// Yaw-only turn toward the ball, since the height difference is dropped.
	/// </summary>
	void setTowardsBallRotation(GameObject target)
	{
		var v3 = ball.transform.position - target.transform.position;
		v3.y = 0;
		var quat = Quaternion.LookRotation (v3);
		target.transform.rotation = quat;
	}
}
