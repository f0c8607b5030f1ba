/*
 * Goal counter for academy mode that destroys itself in any other mode. Each frame it compares the
 * session goal count with the last shown value and, on a change, updates the text and replays the
 * zoom animation from its start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ArcadeTxt : MonoBehaviour
{
	public Text txt;

	public Animator _ani;

	private int _lastGoalNum = 0;

	private void Start()
	{
		if (GameSession.mode != GameMode.ACADEMY)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			this._lastGoalNum = GameSession.goalNum;
			this.txt.text = GameSession.goalNum.ToString();
		}
	}

	private void Update()
	{
		if (GameSession.goalNum != this._lastGoalNum)
		{
			this.txt.text = GameSession.goalNum.ToString();
			if (this._ani != null)
			{
				this._ani.enabled = true;
				this._ani.Play("txtZoom", -1, 0f);
			}
			this._lastGoalNum = GameSession.goalNum;
		}
	}
}
