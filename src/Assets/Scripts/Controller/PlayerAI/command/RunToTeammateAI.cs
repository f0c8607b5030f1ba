using UnityEngine;

//a goal: the team-mate runs to the scorer and cheers with him
public class RunToTeammateAI : BaseAI
{
	bool _arrived;

	void Update ()
	{
		GameObject scorer = GameSession.instance.HoldingBallTeamMate;
		if (_arrived || scorer == null) {
			return;
		}
		if (GetComponent<PlayerMove> ().moveUpdate (scorer.transform.position, GetComponent<APlayer> ().maxSpd, 1.5f, ArriveMoveEnum.PRE_DECELERATE)) {
			_arrived = true;
			GetComponent<PlayerMove> ().stopMoveNow ();
			GetComponent<BasePlayer> ().happy ();
		}
	}
}
