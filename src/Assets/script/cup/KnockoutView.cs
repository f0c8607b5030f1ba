/*
 * Builds a cup's knockout bracket. create loads the prefab and sets cupID, then Start loads the
 * cup status. initAllRenders replaces each KnockoutRenderDelegate placeholder with a
 * KnockoutRender and groups the renders by stage in dic. refreshView fetches each knockout round's
 * encounters, sorts them by group and assigns them in order to that stage's renders. Because it
 * indexes dic[stage][i], each stage needs at least as many placeholders as encounters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/**
 *cup 淘汰阶段 view
 **/
public class KnockoutView : ALeagueLeaderBoard
{
	private int cupID;
	public GameObject renderPrefab;
	private CupStatusVO _cvo;
	public Dictionary<int, List<KnockoutRender>> dic = new Dictionary<int, List<KnockoutRender>>();
	public KnockoutView()
	{
	}
	public static KnockoutView create(int cupID)
	{
		GameObject s = Resources.Load<GameObject>("ui/cup/KnockoutView");
		GameObject g = GameObject.Instantiate(s) as GameObject;
		KnockoutView view = g.GetComponent<KnockoutView>();
		view.cupID = cupID;
		return view;
	}
	
	void Start()
	{
		_cvo = CupSimulator.getCupStatusVO(cupID);
		initAllRenders();
		refreshView();
	}
	private void initAllRenders()
	{
		KnockoutRenderDelegate[] delegates = this.GetComponentsInChildren<KnockoutRenderDelegate>();
		for (int i = 0; i < delegates.Length; i++)
		{
			int zone = 0;//左右区域
			KnockOutViewZone zoneDelegate = delegates[i].GetComponentInParent<KnockOutViewZone>();
			if (zoneDelegate != null)
			{
				zone = zoneDelegate.zone;//左右区域
			}
			// The stage comes from the parent's name with "g" removed, so "g16" gives 16. Any
			// other name makes int.Parse throw.
			string str = delegates[i].transform.parent.gameObject.name;
			int stage = int.Parse(str.Replace("g", string.Empty));//16 、8 、 4 、2 、1
			GameObject go = GameObject.Instantiate(renderPrefab);
			// Passing false keeps local coordinates, so the copied local position puts the render
			// exactly on its hidden placeholder.
			go.transform.SetParent(delegates[i].transform.parent, false);
			go.transform.localPosition = delegates[i].transform.localPosition;
			delegates[i].gameObject.SetActive(false);

			go.GetComponent<KnockoutRender>().zone = zone;
			go.GetComponent<KnockoutRender>().stage = stage;
			go.GetComponent<KnockoutRender>().cupID = cupID;
			go.GetComponent<KnockoutRender>().round = getRoundByStage(stage);;

			if (!dic.ContainsKey(stage))
			{
				dic[stage] = new List<KnockoutRender>();
			}
			dic[stage].Add(go.GetComponent<KnockoutRender>());
		}
	}
	/// <summary>
	/// Example: with 6 group rounds and home-away ties in a 32-team cup, stage 16 is round 7, stage
	/// 8 is round 9 and stage 4 is round 11. In 16-team cups stage 8 is the first knockout round.
	/// Stages 2 and 1 map to the last two rounds, and an unknown stage maps to the final.
	/// </summary>
	private int getRoundByStage(int stage)//16 、8 、 4 、2 、1
	{
		int i = _cvo.info.totalRoundsInGroupStage + 1;//第一轮淘汰对手圈
		int j = i + (_cvo.info.homeAwayRound ? 2 : 1);//第二轮
		if (_cvo.info.maxTeams == 16)
		{
			j = i;//第二轮
		}
		int k = j + (_cvo.info.homeAwayRound ? 2 : 1);
		int s2 = _cvo.info.totalRounds - 1;
		int s1 = _cvo.info.totalRounds;
		if (stage == 16)
		{
			return i;
		}
		if (stage == 8)
		{
			return j;
		}
		if (stage == 4)
		{
			return k;
		}
		if (stage == 2)
		{
			return s2;
		}
		if (stage == 1)
		{
			return s1;
		}
		return s1;
	}
	private void refreshView()
	{
		// The round-of-16 columns and their lines exist only for 32-team cups; other cups show
		// lines2.
		transform.Find("Panel/zone1/g16").gameObject.SetActive(_cvo.info.maxTeams == 32);
		transform.Find("Panel/zone2/g16").gameObject.SetActive(_cvo.info.maxTeams == 32);
		transform.Find("Panel/lines").gameObject.SetActive(_cvo.info.maxTeams == 32);
		transform.Find("Panel/lines2").gameObject.SetActive(_cvo.info.maxTeams != 32);
		int roundIndex = _cvo.info.totalRoundsInGroupStage + 1;//第一轮淘汰对手圈
		List<EncounterVO> list16 = new List<EncounterVO>();
		List<EncounterVO> list8 = new List<EncounterVO>();
		if (_cvo.info.maxTeams == 32)
		{
			list16 = CupEncounterUtil.getEncounterList(roundIndex, _cvo);
			list16.Sort(sortByGroup);
			// A home-away tie uses two round numbers, so the next tie starts two rounds later.
			roundIndex += _cvo.info.homeAwayRound ? 2 : 1;//第二轮对手圈
			list8 = CupEncounterUtil.getEncounterList(roundIndex, _cvo);
			list8.Sort(sortByGroup);
		}
		else
		{
			list8 = CupEncounterUtil.getEncounterList(roundIndex, _cvo);
			list8.Sort(sortByGroup);
		}
		roundIndex += _cvo.info.homeAwayRound ? 2 : 1;
		List<EncounterVO> list4 = CupEncounterUtil.getEncounterList(roundIndex, _cvo);
		
		list4.Sort(sortByGroup);
		
		List<EncounterVO> list21 = new List<EncounterVO>();
		// Without a third-place match list21 stays empty, and the stage-2 render gets no data.
		if (_cvo.info.have3rdMatch)
		{
			roundIndex = _cvo.info.totalRounds - 1;
			list21 = CupEncounterUtil.getEncounterList(roundIndex, _cvo);
		}
		roundIndex = _cvo.info.totalRounds;
		List<EncounterVO> list22 = CupEncounterUtil.getEncounterList(roundIndex, _cvo);

	

		for (int i = 0; i < list16.Count; i++)
		{
			dic[16][i].data = list16[i];
		}
		for (int i = 0; i < list8.Count; i++)
		{
			dic[8][i].data = list8[i];
		}
		for (int i = 0; i < list4.Count; i++)
		{
			dic[4][i].data = list4[i];
		}
		for (int i = 0; i < list21.Count; i++)
		{
			dic[2][i].data = list21[i];
		}
		for (int i = 0; i < list22.Count; i++)
		{
			dic[1][i].data = list22[i];
		}
	}
	/// <summary>
	/// Orders ties by ascending group. Ties within the same group keep no guaranteed order.
	/// </summary>
	private int sortByGroup(EncounterVO d1, EncounterVO d2)
	{
		if (d1.group < d2.group)
		{
			return -1;
		}
		else if (d1.group > d2.group)
		{
			return 1;
		}
		return 0;
	}
	public override void close()
	{
		// Disabling the raycaster stops clicks while the score effects hide, and the view is
		// destroyed after DelayCall's delay of 1.
		GetComponentInParent<GraphicRaycaster>().enabled = false;
		FBSocreRenderEffect[] effects = this.GetComponentsInChildren<FBSocreRenderEffect>();
		for (int i=0; i < effects.Length; i++)
		{
			effects[i].hide();
		}
		DelayCall.call((object p) => 
		{
			Destroy(this.gameObject);
		}, 1);
	}
}
