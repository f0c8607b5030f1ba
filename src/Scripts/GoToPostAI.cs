/*
 * Walks the player to the goal post on its side of the door, chosen by x, at 3.5 units per second
 * toward a ground-level target. Within 0.85 units it stops, turns toward the post and plays a
 * looping beatPost animation. A delayTo call then clears the loop flag.
 */
using UnityEngine;

public class GoToPostAI : BaseAI
{
	private PlayerMove _playerMove;

	private Vector3 postPos;

	private bool _arrived;

	void Start ()
	{
		// Players at or right of the door's x go to rightPost.
		if(transform.position.x < GameConfig.doorPos.x)
		{
			postPos = GameObject.FindGameObjectWithTag("leftPost").transform.position;
		}
		else
		{
			postPos = GameObject.FindGameObjectWithTag("rightPost").transform.position;
		}

		// The target is put at ground level, so the arrival distance ignores the post's height.
		postPos.y = 0;

		_playerMove = GetComponent<PlayerMove>();

		_ani.playAni("run", true, null);
	}

	void Update ()
	{
		if(_arrived)
		{
			return ;
		}

		_playerMove.moveUpdate(postPos, 3.5f, 0.1f, ArriveMoveEnum.IMMDIATELY_STOP, false);

		// Arrival triggers once: _arrived makes later Updates return immediately.
		if(Vector3.Distance(transform.position, postPos) <= 0.85f)
		{
			_arrived = true;

			doWhatYouShouldDo();

			_playerMove.stopMoveNow();
		}
	}

	void doWhatYouShouldDo()
	{
		transform.localRotation = Quaternion.LookRotation(postPos - transform.position);

		GetComponent<APlayer>().disableAni = true;

		playAni();
	}

	void playAni()
	{
		_ani.playAni("beatPost", true, null);
		
		// Clearing loop later lets the current beatPost play end instead of repeating.
		delayTo(()=>{_ani.loop = false;}, 2);
	}
}
