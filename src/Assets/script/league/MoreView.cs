/*
 * Routes the more menu's buttons. Each navigation button schedules its next view after
 * hideDuration and calls close, which slides the panels out and destroys this view after the same
 * delay. The achievements button opens its panel without leaving the menu.
 */
using UnityEngine;

//the hub's more menu: skills, the career's history and the achievements; back to the hub
public class MoreView : MonoBehaviour
{
	/// <summary>
	/// Set by close; blocks a second navigation while the panels slide out.
	/// </summary>
	private bool _isHide;
	private float hideDuration = 0.96f;

	public static MoreView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/MoreView");
		GameObject go = Instantiate(prefab) as GameObject;
		return go.GetComponent<MoreView>();
	}

	public void onSkill()
	{
		if (_isHide)
			return;
		DelayCall.call(delegate (object p) {
			SkillView.create(true);
		}, hideDuration);
		close();
	}

	public void onHistory()
	{
		if (_isHide)
			return;
		DelayCall.call(delegate (object p) {
			LeagueHistoryView.create();
		}, hideDuration);
		close();
	}

	public void onAchievement()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		AchievementUtil.show();
	}

	public void onBack()
	{
		if (_isHide)
			return;
		DelayCall.call(delegate (object p) {
			LeagueMainView.create();
		}, hideDuration);
		close();
	}

	void close()
	{
		_isHide = true;
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		UISlideEffect[] ues = GetComponentsInChildren<UISlideEffect>();
		for (int i = 0; i < ues.Length; i++)
			ues[i].hide();
		DelayCall.call(delegate (object p) {
			Destroy(gameObject);
		}, hideDuration);
		LeagueSession.instance.slidingUI();
	}
}
