/*
 * Opens the team info view for a clicked group row, passing the table's cup id.
 */
using UnityEngine;

public class CupGroupSubRender : ARender {

	public override void onClickRender ()
	{
		base.onClickRender ();
		TeamVO vo = data as TeamVO;
		TeamInfoView.create (vo.id, string.Empty, (int)GetComponentInParent<CupGroupRender>().data);
	}
}
