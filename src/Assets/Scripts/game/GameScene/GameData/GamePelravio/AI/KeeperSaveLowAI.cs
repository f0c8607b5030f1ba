/*
 * Runs a keeper's low diving save. Start takes animation control, mirrors the save_low pose toward
 * the side where the ball will cross the keeper, and turns the body toward the ball. Gravity,
 * collider and shadow stay off through the dive, a 0.5 s pause and getup. resetAI then restores
 * them and hands over to KeeperAI.
 */
using UnityEngine;

class KeeperSaveLowAI:BaseAI
{
	void Start ()
	{
		GetComponent<BaseKeeper>().disableAni = true;
		transform.Find("body/save_low").localScale = new Vector3(getScaleX(),1,1);
		_ani.playAni("save_low",false,onAniPlayed);

		var dir = _ball.transform.position - transform.position;
		
		dir.y = 0;
		
		var lookRotation = Quaternion.LookRotation(dir);
		var upRotation = Quaternion.LookRotation(Vector3.back);
		// Half-way blend between facing the ball on the flat and facing world back, so the dive
		// leans between the two.
		transform.rotation = Quaternion.Lerp(lookRotation,upRotation,0.5f);

		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Collider>().enabled = false;
		GetComponent<SimpleShadow>().enabled = false;
	}

	float getScaleX(){
		var dir = _ball.transform.position - transform.position;
		
		dir.y = 0;

		// The plane sits at the keeper's z. The ball's velocity ray finds where it crosses that
		// plane, and a crossing on the keeper's right side returns -1 to flip the pose.
		var plane = new Plane(Vector3.back,transform.position);
		var ray = new Ray(_ball.transform.position,_ball.GetComponent<Rigidbody>().velocity);
		float enter;
		plane.Raycast(ray,out enter);

		var hitPos = ray.GetPoint(enter);

		var toHitPosDir = hitPos - transform.position;
		
		return Vector3.Dot(transform.right,toHitPosDir.normalized) > 0 ? -1 : 1;
	}

	void onAniPlayed(){
		delayTo(getUp,0.5f);
	}

	void getUp(){
		_ani.playAni("getup",false,resetAI);
	}

	void resetAI(){
		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<Collider>().enabled = true;
		GetComponent<SimpleShadow>().enabled = true;
		setAI<KeeperAI>();
	}
	
	/// <summary>
	/// While diving, the keeper cannot spin, and each physics step keeps only 85% of its speed.
	/// </summary>
	void FixedUpdate(){
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		GetComponent<Rigidbody>().velocity *= 0.85f;
	}
}
