/*
 * Fills one row of the scorer table.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LeagueScorerRender:ARender {

	[SerializeField] Image image;

	[SerializeField] Sprite enabledSprite;

	[SerializeField] Sprite disabledSprite;

	protected override void refreshView ()
	{
		base.refreshView ();
		PlayerScoreVO vo=this.data as PlayerScoreVO;
		// renderOrder is zero-based, so the first row shows "1".
		transform.Find("Panel/orderTxt").GetComponent<TextMeshProUGUI>().text=(this.renderOrder+1).ToString();

		transform.Find("Panel/teamTxt").GetComponent<TextMeshProUGUI>().text=TeamsConfigProxy.instance.getTeamVOByID(vo.team).name;
		transform.Find("Panel/nameTxt").GetComponent<TextMeshProUGUI>().text=vo.name;
		transform.Find("Panel/scoreTxt").GetComponent<TextMeshProUGUI>().text=vo.goals.ToString();


		// The player's own entry gets the enabled sprite and every other row gets the disabled
		// one.
		image.sprite=vo.isPlayer?enabledSprite:disabledSprite;

		// When the data is also a PlayerAssitVO, the score column is overwritten with the assist
		// count, so the same row serves the assist table.
		PlayerAssitVO assitVO=this.data as PlayerAssitVO;
		if(assitVO!=null){
			transform.Find("Panel/scoreTxt").GetComponent<TextMeshProUGUI>().text=assitVO.assits.ToString();
		}
	}

}
