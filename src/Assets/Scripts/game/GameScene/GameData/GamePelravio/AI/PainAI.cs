/*
 * Plays a two-second pain state. After one frame it plays pain with collider off and a kinematic,
 * stopped body. reset restores both and switches to EnemeyPlayerAI.
 */
using UnityEngine;
using System.Collections;

public class PainAI : BaseAI
{
	IEnumerator Start ()
	{
		yield return null;
		Invoke("reset",2);
		GetComponent<BasePlayer>().disableAni = true;
		_ani.playAni("pain",false,null);
		GetComponent<Collider>().enabled = false;
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
	
	void reset(){
		GetComponent<Collider>().enabled = true;
		GetComponent<Rigidbody>().isKinematic = false;
		setAI<EnemeyPlayerAI>();
	}
}
