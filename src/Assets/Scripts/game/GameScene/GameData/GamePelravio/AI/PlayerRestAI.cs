/*
 * Rest state that hands animation back to the player. While grounded it cuts horizontal velocity
 * by 10% each frame and keeps vertical speed.
 */
using UnityEngine;

public class PlayerRestAI : BaseAI
{
	float _startTime;
	
	void Start ()
	{
		_startTime = Time.time;
		GetComponent<BasePlayer>().disableAni = false;
	}
	
	void Update ()
	{
		if(!GetComponent<BasePlayer>().ground){
			return;
		}

		var v = GetComponent<Rigidbody>().velocity;
		v.x *= 0.9f;
		v.z *= 0.9f;
		GetComponent<Rigidbody>().velocity = v;
	}
}
