/*
 * Trigger on a target that reacts to the ball after a shot. A target with canbeHitWhenNotGoal
 * scores on contact: goalNum rises, the parent is destroyed, and the hit effect, a pitched sound
 * and a "+N" popup appear. Any other target only sets hitBullEye when the ball moves toward +z.
 * LateUpdate rewards that once the session is won, and shownEffect, set in showEffect, limits the
 * reward to one time.
 */
using UnityEngine;

public class BullEye : MonoBehaviour {
	readonly string[] effectNames = new string[] {"GreatEffect", "GeniusEffect", "AmazingEffect","CrazyEffect","FantasticEffect","EpicEffect","WorldballEffect"};

	public bool canbeHitWhenNotGoal;

	public int height = 1;

	GameObject _ball;
	int _startGoalNum;
	bool shownEffect;
	public GameObject hitEffect;
    public GameObject lifeAddEffectPrefab;
	
	void Start () {
		_ball = KickSceneObjects.ball;
		_startGoalNum = GameSession.goalNum;
	}
	
	void OnTriggerEnter(Collider other) {
        if (GameSession.instance == null || !GameSession.instance.shooted) return;
		if(other.gameObject.tag != "ball" || GameSession.instance.isLose) return; 

		if (canbeHitWhenNotGoal) {
			GameSession.goalNum++;

			Destroy(this.transform.parent.gameObject);

			showEffect();
			// rate counts goals since Start, and the pitch falls from 1.0 at rate 0 toward 0.8 at
			// rate 30; for example, rate 15 gives 0.8 + 0.5 × 0.2 = 0.9.
			var rate = GameSession.goalNum - _startGoalNum;

			SoundManager.playSound(SoundManager.instance.hitBullEye, 0, 1, 0.8f + (1 - rate / 30.0f) * 0.2f);

            var lifeAddEffect = Instantiate(lifeAddEffectPrefab);
            lifeAddEffect.transform.position = transform.position;
            lifeAddEffect.GetComponent<TextMesh>().text = "+" + rate;

		} else {
			// The dot product with +z is positive only while the ball still travels forward, so a
			// rebound into the trigger does not count, and the hitBullEye check keeps goalNum from
			// rising twice.
			if(!GameSession.instance.hitBullEye && Vector3.Dot(Vector3.forward, _ball.GetComponent<Rigidbody>().velocity) > 0) {
				GameSession.instance.hitBullEye = true;
				GameSession.goalNum++;
				
			}
		}
	}
	
	void LateUpdate() {
		var flag = GameSession.instance.isWin && GameSession.instance.hitBullEye && !shownEffect;
		if(canbeHitWhenNotGoal) return;

		if(!flag) return;

        if (GameSession.mode == GameMode.ACADEMY) {
            GameSession.hitBullEyeNum++;
            showRateEffect(getRateEffectName());
        }else if (GameSession.mode == GameMode.LEAGUE && MatchSimulator.instance != null) {
			
			MatchSimulator.instance.result.hitBullEye = true;

			if (ReplayManager.instance != null) {
				ReplayManager.instance.addEvent(new ReplayEventData(
					(int)ReplayEventData.TYPE.HIT_BULL_EYE, 
					ReplayManager.data.frames.Count - 1));
			}

			Debug.Log ("award energy !!!");
		}

		Destroy(this.transform.parent.gameObject);
		showEffect();
		SoundManager.playSound(SoundManager.instance.hitBullEye, 0, 1, 1);
		SoundManager.playSound(SoundManager.instance.perfect, 0, 1, 1);
	}
	
	void showRateEffect(string name) {
		var prefab = Resources.Load<GameObject>("prefabs/" + name);
		var effect = GameObject.Instantiate(prefab);
		effect.transform.position = Vector3.zero;
	}
	
	/// <summary>
	/// Picks a tier. Indices 5–6 need a wide touch, a delayed ball, a far ball position, extra
	/// defenders, a keeper within 2.5 and height 3. Indices 3–4 need a far position, defenders and
	/// height 2 or more. Anything else gets 0–2, because integer Random.Range excludes its upper
	/// bound.
	/// </summary>
	string getRateEffectName() {
		var data = LevelManager.instance.getDataByLevel(GameSession.level);

		bool bullEye = true;
		bool sideWard = Mathf.Abs(GameSession.instance.touchPoint.x) > 0.35f;
		bool stop = data.ballComeTime > 0;
		bool windH = data.wind > 0;
		bool goalKpFar = data.ballPos.z > 0.36f;
		bool goalKpFarL = data.ballPos.z > 0.5f;
		bool moreDefender = data.playerWallNum > 3 || data.enemeys.Count > 0;
		
		

		if(bullEye && sideWard && stop && goalKpFarL && moreDefender && data.keeperDis <= 2.5f && height == 3)
		{
			return effectNames[Random.Range(5,7)];
		}
		
		if(bullEye && goalKpFar && moreDefender && height >= 2)
		{
			return effectNames[Random.Range(3,5)];
		}

		return effectNames[Random.Range(0,3)];
	}

	public void showEffect() {
		var effectGo = GameObject.Instantiate(hitEffect);
		effectGo.transform.position = this.transform.position;
		effectGo.transform.localRotation = this.transform.parent.localRotation;
		Destroy(effectGo, 2.5f);
		shownEffect = true;
	}
}
