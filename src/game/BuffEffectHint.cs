/*
 * Spawns a hint object from the BuffEffectHint prefab through create, storing the target transform
 * and buff id. Each frame it sets _myTrans to face opposite the enabled camera's forward,
 * flattened onto the horizontal plane.
 */
using UnityEngine;

public class BuffEffectHint : MonoBehaviour {
	
	public Sprite KeeperLoseSprite;
	public Sprite defenderLoseSprite;
	public SpriteRenderer render;

	Transform _myTrans;
	Transform targetTrans;
	int buffID;
	
	public static BuffEffectHint create(Transform targetTrans,int buffID) {
		var prefab = Resources.Load<GameObject>("prefabs/BuffEffectHint");
		var newSlide = GameObject.Instantiate(prefab);
		var spt = newSlide.GetComponent<BuffEffectHint>();
		spt.targetTrans = targetTrans;
		spt.buffID = buffID;
		return spt;
	}
	
	void onDone() {
		GameObject.Destroy(this.gameObject);
	}
	
	void Update () {
		var forward = -InitScene.instance.enableCam.transform.forward;
		forward.y = 0;
		_myTrans.forward = forward.normalized;
	}
}
