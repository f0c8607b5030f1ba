/*
 * Runner that tweens from behind toward realPlayer over the level's ballComeTime, while realPlayer
 * stays hidden. On each tween update it copies its position and current animation frame onto
 * realPlayer. On arrival it destroys itself after 0.03 s and, one frame later, turns realPlayer's
 * shadow back on.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FakeRunningPlayerAI : BaseAI
{
	public GameObject realPlayer;

	
	void Start ()
	{
		showRealPlayer (false);
		GetComponent<BasePlayer> ().disableAni = true;
		GetComponent<BasePlayer> ().run ();

		var lData = LevelManager.instance.getDataByLevel (GameSession.level);
		var startPos = Vector3.back + new Vector3 (Random.Range (0f, 1.5f) * lData.ballPos.x > 0 ? 1 : -1, 0, 0);
		// The start distance is ballComeTime times 3.5, so the linear tween moves at about 3.5
		// units/s.
		transform.position = realPlayer.transform.position + startPos.normalized * lData.ballComeTime * 3.5f;
		transform.rotation = Quaternion.LookRotation (realPlayer.transform.position - transform.position);
		realPlayer.transform.rotation = transform.rotation;
		transform.DOMove (realPlayer.transform.position - Vector3.forward * 0.2f, lData.ballComeTime, false).OnComplete (() => {
			StartCoroutine (onArrive ());
		}).SetEase (Ease.Linear).OnUpdate (onUpdate);
		// The body is kinematic and its collider is off, so physics does not disturb the tween.
		GetComponent<Rigidbody> ().isKinematic = true;
		GetComponent<Collider> ().enabled = false;
	}

	void onUpdate ()
	{
		realPlayer.transform.position = transform.position;
		var tmpAni = this.GetComponentInChildren<SimpleAni> ();
		realPlayer.GetComponentInChildren<SimpleAni> ().forceSetAni (tmpAni.currentAni, tmpAni.currentFrame);

	}

	IEnumerator onArrive ()
	{
		// The 0.03 s delay usually keeps the object alive into the next frame, when the coroutine
		// resumes to show realPlayer.
		Destroy (this.gameObject, 0.03f);
		yield return null;
		showRealPlayer (true);
	}

	void showRealPlayer (bool value)
	{
		// disableAni stays true in both cases. Hiding plays the invisible clip and turns off the
		// shadow, while showing only turns the shadow back on.
		realPlayer.GetComponent<BasePlayer>().disableAni=true;
		if (!value) {
			realPlayer.GetComponentInChildren<SimpleAni> ().playAni ("invisible", false, null);
			realPlayer.GetComponent<SimpleShadow> ().enabled = false;
		} else {
			realPlayer.GetComponent<SimpleShadow> ().enabled = true;	
		}
	}

	void blv ()
	{
		StartCoroutine (onArrive ());
	}
}
