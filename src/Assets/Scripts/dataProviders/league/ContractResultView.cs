/*
 * Start is a coroutine that reveals each expectation 0.3 s apart, marking it ok or fail with a
 * sound. _finished is and-ed with every result, so a single miss leaves the contract unfinished.
 * The continue button stays disabled until the last line, and then onBtnEnableCallBack runs.
 * onContinue records the outcome in the save and pays finalAward only while finalAwardGot is
 * unset.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//the signed contract at the end of the season: each expectation against what the season gave, one by one; with all of them
//met the contract is finished and its final award paid, once a season
public class ContractResultView : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code can reach the open view.
	/// </summary>
	public static ContractResultView instance;
	public Action onBtnEnableCallBack;
	private ContractVO _contract;
	/// <summary>
	/// Starts true and is cleared by the first missed expectation; nothing sets it back.
	/// </summary>
	private bool _finished = true;

	public static ContractResultView create(ContractVO contract)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ContractResultView");
		GameObject go = Instantiate(prefab) as GameObject;
		ContractResultView view = go.GetComponent<ContractResultView>();
		view._contract = contract;
		return view;
	}

	void Awake()
	{
		instance = this;
	}

	IEnumerator Start()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		Button btn = transform.Find("Panel/continueBtn").GetComponent<Button>();
		// Kept disabled until every line is shown, so onContinue cannot record a half-checked
		// result.
		btn.interactable = false;
		transform.Find("Panel/award/coinTxt").GetComponent<TextMeshProUGUI>().text = _contract.finalAward.ToString();
		transform.Find("Panel/award/done").gameObject.SetActive(false);

		int passes = 0, passFails = 0;
		// Sums passes over all records of the save: 30 passes and 10 fails give 0.75. With no
		// passes and no fails the ratio is 0 instead of a division by zero.
		vo.records.ForEach(p => { passes += p.passSucess; passFails += p.passFail; });
		float passRatio = passes + passFails == 0 ? 0 : passes * 1f / (passes + passFails);
		// Takes the first joined cup that is not a national match. With none, cupOrder is 0 and
		// the cup line can only fail.
		CupStatusVO cup = CupSimulator.getAllJoinedCups(vo.myTeam).Find(p => !p.info.isNationalMatch);
		int cupOrder = cup == null ? 0 : CupSimulator.getOrder(vo.myTeam, cup);

		// A negative teamOrder asks only that StatisticsUtil.isInDegrade be false for the player's
		// team.
		if (_contract.teamOrder < 0)
			yield return show("teamOrder", LM.getText("keepLeague"), !StatisticsUtil.isInDegrade(vo.myTeam));
		else
			yield return show("teamOrder", LM.getText("c_teamOrder", _contract.teamOrder) + " (" + StatisticsUtil.teamOrder + ")", StatisticsUtil.teamOrder <= _contract.teamOrder);
		yield return show("goalNum", LM.getText("c_goalNum", vo.playerGoals + "/" + _contract.goalNum), vo.playerGoals >= _contract.goalNum);
		yield return show("assistNum", LM.getText("c_assitNum", vo.playerAssists + "/" + _contract.assistNum), vo.playerAssists >= _contract.assistNum);
		yield return show("goalRatio", LM.getText("c_goalRatio", percent(StatisticsUtil.playerAccurate) + "/" + percent(_contract.goalRatio)), StatisticsUtil.playerAccurate >= _contract.goalRatio);
		yield return show("passRatio", LM.getText("c_passRatio", percent(passRatio) + "/" + percent(_contract.passRatio)), passRatio >= _contract.passRatio);
		// The cup line is shown only when the contract has a cupOrder. With 0 it stays hidden and
		// does not affect _finished.
		transform.Find("Panel/expection/cupOrder").gameObject.SetActive(_contract.cupOrder > 0);
		if (_contract.cupOrder > 0)
			yield return show("cupOrder", LM.getText("c_cupOrder", cup == null ? "-" : cup.info.name, CupSimulator.getOrderName(_contract.cupOrder)), cupOrder > 0 && cupOrder <= _contract.cupOrder);

		transform.Find("Panel/award/done").gameObject.SetActive(_finished);
		btn.interactable = true;
		if (onBtnEnableCallBack != null)
			onBtnEnableCallBack();
	}

	private IEnumerator show(string line, string text, bool met)
	{
		// The wait comes first, so even the first line appears 0.3 s after Start begins.
		yield return new WaitForSeconds(0.3f);
		Transform t = transform.Find("Panel/expection/" + line);
		t.GetComponentInChildren<TextMeshProUGUI>().text = text;
		t.Find("ok").gameObject.SetActive(met);
		t.Find("fail").gameObject.SetActive(!met);
		// The &= means a later met line cannot undo an earlier miss.
		_finished &= met;
		SoundManager.playSound(met ? SoundManager.instance.right : SoundManager.instance.error);
	}

	/// <summary>
	/// 0.755 becomes 76. This is only for display; the checks above compare the raw ratios.
	/// </summary>
	private static int percent(float ratio)
	{
		return Mathf.RoundToInt(ratio * 100f);
	}

	public void onContinue()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// finalAwardGot makes this run once per save; a later view still closes but changes
		// nothing.
		if (!vo.finalAwardGot)
		{
			vo.finalAwardGot = true;
			// Stored as the first closing view found it, met or not.
			vo.finishContract = _finished;
			if (_finished)
			{
				CoinUtil.changeCoin(_contract.finalAward);
				// Lets the league session react to the new coin total before the save is written.
				LeagueSession.instance.onCoinChange();
			}
			CookieForLeague.saveCurrentLeague();
		}
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		instance = null;
	}
}
