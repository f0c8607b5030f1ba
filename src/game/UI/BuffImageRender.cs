/*
 * ARender that loads the sprite at buffs/<data> into its Image; the Image stays hidden until the
 * first refresh.
 */
using UnityEngine;

public class BuffImageRender : ARender {
	protected override void refreshView() {
		base.refreshView();

		var img = GetComponent<UnityEngine.UI.Image>();
		img.sprite = Resources.Load<Sprite>("buffs/" + data);
		img.enabled = true;
	}

    void Awake() {
        (this.GetComponent<UnityEngine.UI.Image>()).enabled = false;
    }

}
