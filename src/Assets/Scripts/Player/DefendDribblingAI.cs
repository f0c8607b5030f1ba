/*
 * Defender that starts displaced from its placed spot by speed × time along dir (4 units with the
 * defaults) and faces the ball. active(t) tweens it back over t seconds with a run animation, and
 * on arrival it swaps to a slide tackle or to the end behaviour, chosen by useSlideTacke.
 */
using DG.Tweening;
using UnityEngine;

public class DefendDribblingAI : BaseAI
{
	public bool useSlideTacke = false;

	public Vector3 dir;
	
	private Vector3 orgPos;

	private bool _actived;

	private bool _arrived;

	public float time = 1;

	private float speed = 4f;

	private void Start()
	{
		orgPos = transform.position;
		transform.position = orgPos + speed * time * dir.normalized;
		
		transform.rotation = Quaternion.LookRotation(_ball.transform.position - transform.position);
	}

	private void LateUpdate()
	{
		// While dribbling is paused, the animation is frozen and nothing else runs, including the
		// arrival check.
		if(GameSession.instance.dribblingPaused)
		{
			_ani.paused = true;
			return;
		}
		else
		{
			_ani.paused = false;
		}
		
		if (!_actived)
		{
			if (_ball != null)
			{
				//不要歪脑袋
				var v= _ball.transform.position - transform.position;
				v.y = 0;
				transform.rotation = Quaternion.LookRotation(v);
			}
		}

		if (_arrived)
		{
			if(useSlideTacke)
			{
				setAI<SlideTacleAIForDribbling>();
			}
			else
			{
				setAI<DefendDribblingEndAI>();
			}
		}
	}

	public void active(float t)
	{
		transform.DOMove(orgPos, t).SetEase(Ease.OutCirc).OnComplete(()=>{_arrived = true;});
		
		GetComponent<BasePlayer>().disableAni = true;
		GetComponent<BasePlayer>().run();
		
		Vector3 v = orgPos - transform.position;
		v.y = 0;
		transform.rotation = Quaternion.LookRotation(v);
		_actived = true;
	}

	private void bis()
	{
		_arrived = true;
	}
}
