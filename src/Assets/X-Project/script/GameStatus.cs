/*
 * Keeps a running picture of who is near the ball and which teammate each opponent should follow.
 * Start copies teammate and opponent transforms from GameSession once. A coroutine then repeats
 * every 0.1 seconds: it re-sorts teammates by distance to the ball, re-sorts opponents by
 * closeness to the ball's projected path, and rebuilds the opponent-to-teammate map. Other scripts
 * read these results through the static instance, and the results reflect the last tick. In a
 * replay the component disables itself and builds nothing.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameStatus : MonoBehaviour
{
	public static GameStatus instance;
	private GameObject ball;
	private Rigidbody ballRig;
	private Transform ballTrans;
	public List<Transform> teamMatesAndBall = new List<Transform>();
	public List<Transform> teamMates = new List<Transform>();
	public List<Transform> enemeys = new List<Transform>();
	/// <summary>
	/// Maps each opponent GameObject to the teammate it should follow, or to the ball when there is
	/// a single opponent; it is cleared and rebuilt on every assignment pass.
	/// </summary>
	private Dictionary<GameObject, GameObject> _assignDic = new Dictionary<GameObject, GameObject>();

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		if (GameSession.isReplay) {
			this.enabled = false;
			return;
		}
		if (this.ball == null) {
			this.ball = KickSceneObjects.ball;
			this.ballTrans = this.ball.transform;
			this.ballRig = this.ball.GetComponent<Rigidbody> ();
		}
		GameSession.instance.teamMates.ForEach ((p) => {
			this.teamMates.Add (p.transform);
			this.teamMatesAndBall.Add (p.transform);
		});
		// The ball is appended after the teammates, so it is the last entry of teamMatesAndBall.
		this.teamMatesAndBall.Add (this.ball.transform);
		GameSession.instance.enemeys.ForEach ((p) => {
			this.enemeys.Add (p.transform);
		});
		StartCoroutine (this.tick ());
	}


	IEnumerator tick ()
	{
		while (true) {
			yield return new WaitForSeconds (0.1f);
			this.sortPlayersByToBallDis ();
			this.assginFollowTargets ();
		}
	}

	private void sortPlayersByToBallDis ()
	{
		// Sorts by ascending squared distance, so index 0 is the teammate nearest the ball;
		// squaring skips the square root and keeps the same order.
		this.teamMates.Sort ((Transform p1, Transform p2) => {
			float p1DisSqrt = (p1.position - this.ballTrans.position).sqrMagnitude;
			float p2DisSqrt = (p2.position - this.ballTrans.position).sqrMagnitude;
			if (p1DisSqrt < p2DisSqrt) {
				return -1;
			} else if (p1DisSqrt > p2DisSqrt) {
				return 1;
			}
			return 0;
		});
		var ballFowords = this.ballRig.velocity;
		ballFowords.y = 0;
		// Opponents are ordered by getForecastDis, smallest first, so the first one lies closest
		// to where the ball is heading.
		this.enemeys.Sort ((Transform p1, Transform p2) => {
			Vector3 p1Dir = p1.position - this.ballTrans.position;
			Vector3 p2Dir = p2.position - this.ballTrans.position;
			p1Dir.y = p2Dir.y = 0;
			float p1DisSqrt = this.getForecastDis(p1);
			float p2DisSqrt = this.getForecastDis(p2);
			if (p1DisSqrt < p2DisSqrt) {
				return -1;
			} else if (p1DisSqrt > p2DisSqrt) {
				return 1;
			}
			return 0;
		});
	}

	/// <summary>
	/// Projects the ball along its horizontal velocity for as long as it would take to cover its
	/// straight distance to the target, then returns the squared gap to the target. Example: the
	/// ball is at the origin moving at (5,0,0) and the target is at (10,0,2). The distance is about
	/// 10.2 and the time about 2.04, so the projected point is about (10.2,0,0) and the result
	/// about 4.04. A still ball gives time 0, which yields the plain squared distance.
	/// </summary>
	private float getForecastDis (Transform target)
	{
		Vector3 fowords = this.ballRig.velocity;
		fowords.y = 0;
		float dis = (target.position - this.ballTrans.position).magnitude;
		float time = fowords.magnitude > 0f ? dis / fowords.magnitude : 0f;
		Vector3 forcastPos = this.ballTrans.position + fowords * time;
		return (forcastPos - target.position).sqrMagnitude;
	}

	public void assginFollowTargets ()
	{
		int friendNum = this.teamMates.Count;
		int enemyNum = this.enemeys.Count;
		this._assignDic.Clear ();
		if (enemyNum == 1) {
			this._assignDic [this.enemeys [0].gameObject] = this.ball;
			return;
		}
		List<AssignData> datas = new List<AssignData> ();
		for (int i = 0; i < friendNum; i++) {
			Transform f = this.teamMates [i];
			for (int j = 0; j < enemyNum; j++) {
				Transform e = this.enemeys [j];
				AssignData data;
				data = new AssignData ();
				data.friend = f.gameObject;
				data.enemey = e.gameObject;
				data.disSqrt = (f.position - e.position).sqrMagnitude;
				datas.Add (data);
			}
		}
		// All teammate-opponent pairs are sorted by squared distance so the greedy pass below
		// takes the closest pairs first.
		datas.Sort ((AssignData p1, AssignData p2) => {
			if (p1.disSqrt < p2.disSqrt) {
				return -1;
			} else if (p1.disSqrt > p2.disSqrt) {
				return 1;
			}
			return 0;
		});
		int validNum = Mathf.Min (friendNum, enemyNum);
		int At = datas.Count;
		for (int i = 0; i < At; i++) {
			AssignData data = datas [i];
			if (this._assignDic.ContainsKey (data.enemey)) {
				continue;
			}
			// Each teammate is used at most once in this pass, which stops once min(teammates,
			// opponents) pairs exist.
			if (this._assignDic.ContainsValue (data.friend)) {
				continue;
			}
			this._assignDic [data.enemey] = data.friend;
			if (this._assignDic.Count >= validNum) {
				break;
			}
		}
		//find can track id
		int theFriendIndex = 0;
		// Leftover opponents are handed out in turn, starting from the teammate nearest the ball.
		// A teammate gets one only while it follows at most one already, and the index advances
		// either way. With two teammates and four opponents, the two extras go to index 0 and then
		// index 1.
		for (int i = 0; i < enemyNum; i++) {
			if (this._assignDic.ContainsKey (this.enemeys [i].gameObject)) {
				continue;
			}
			if (this.getFollowdNum (this.teamMates [theFriendIndex].gameObject) <= 1) {
				this._assignDic [this.enemeys [i].gameObject] = this.teamMates [theFriendIndex].gameObject;
			}
			theFriendIndex++;
			if (theFriendIndex >= friendNum) {
				theFriendIndex = 0;
			}
		}
	}
	 
	public int getFollowdNum (GameObject friend)
	{
		int num = 0;
		foreach (GameObject value in this._assignDic.Values) {
			if (value == friend) {
				num++;
			}
		}
		return num;
	}

	public GameObject getFollowTarget (GameObject enemey)
	{
		if (this._assignDic.ContainsKey (enemey)) {
			return this._assignDic [enemey];
		}
		return null;
	}

	//eg: 0, 1, 2, 3
	public int getNearBallEnemeyOrder (GameObject target)
	{
		// Returns the position in the opponent list as sorted on the last tick, with 0 for the one
		// closest to the ball's path, or -1 if absent.
		return this.enemeys.IndexOf (target.transform);
	}

	public int getNearBallFriendOrder (GameObject target)
	{
		return this.teamMates.IndexOf (target.transform);
	}
}

public class AssignData
{
	public GameObject friend;
	public GameObject enemey;
	public float disSqrt;
}
