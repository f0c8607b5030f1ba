/*
 * Plays one of two tackle animations picked at random, mirrored through the body's x scale when
 * the player is left of the ball. After 0.5 s of shot-live time it plays the matching reset
 * animation, then stands, shows its shadow again and keeps turning toward the ball.
 */
using UnityEngine;

public class DefendDribblingEndAI : BaseAI
{

	private bool _watchBall;

	private int aniDex = 1;
	// Use this for initialization
	void Start()
	{
		GetComponentInChildren<SimpleShadow>().enabled = false;
		aniDex = UnityEngine.Random.Range(0f, 1) < 0.5f ? 1 : 2;
		if (transform.position.x < _ball.transform.position.x)
		{
			// The body child must contain a child named after the chosen animation.
			transform.Find("body/"+getAniName()).localScale = new Vector3(-1,1,1);
		}
		else
		{
			transform.Find("body/"+getAniName()).localScale = new Vector3(1,1,1);
		}
		_ani.playAni(getAniName());
		delayTo(()=>
		{
			_ani.playAni(getResumeAniName(),false, ()=>
			{
				_watchBall = true;
				GetComponent<BasePlayer>().stand();
				GetComponentInChildren<SimpleShadow>().enabled = true;
			});
		},getResumeTime());
	}

	private void Update()
	{
		if (_watchBall)
		{
			if (!GameSession.instance.dribblingPaused)
			{
				GetComponent<PlayerMove>().looAtTarget(_ball.transform.position, 6);
			}
		}
	}

	private string getAniName()
	{
		return aniDex == 1
			? "taclePlayer"
			: "taclePlayer2";
	}
	
	private string getResumeAniName()
	{
		return aniDex == 1
			? "tacle_player_reset"
			: "tacle_player_reset2";
	}
	
	private float getResumeTime()
	{
		return 0.5f;
	}
}
