/*
 * Stagger reaction: after 0.1 s it takes animation control, plays stagger once, then switches to
 * PlayerRestAI.
 */
using UnityEngine;
using System.Collections;

public class PlayerStagger : BaseAI
{
	IEnumerator Start ()
	{
		yield return new WaitForSeconds(0.1f);

		GetComponent<BasePlayer>().disableAni = true;
		
		_ani.playAni("stagger",false,()=>{
			setAI<PlayerRestAI>();
		});

	}
}
