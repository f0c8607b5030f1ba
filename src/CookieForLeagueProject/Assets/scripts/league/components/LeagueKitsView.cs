/*
 * Picks and shows the two kits of one match, one image per side. setKit resolves the match and
 * fills any unset kits in LeagueClothesSession. It then runs clash rules that change only the
 * opponent's kit, and refreshView draws both images. Club and national teams use separate kit ID
 * sets and rules. onChangeKit hides the canvas, opens ChooseKitView and redraws when it closes;
 * _destroyed keeps that callback from touching the view once it is gone.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Kit tshirt
/// </summary>
public class LeagueKitsView : MonoBehaviour
{
	/// <summary>
	/// When true, the match comes from LeagueSession and Start draws the kits itself. When false,
	/// it is looked up from the current league data and a caller must call setKit.
	/// </summary>
	public bool useLeagueSessionVO=true;
	bool _destroyed;

	/// <summary>
	/// Either source may give null; every caller returns early on null.
	/// </summary>
	EncounterVO currentEVO
	{
		get{
			LeagueStatusVO lvo=CookieForLeague.currentLeagueData;
			return useLeagueSessionVO? LeagueSession.instance.evo : AllEncounterUtil.getEncounterVO(lvo.myTeam,lvo.round,lvo.myTeamStatus.leagueIndex);
		}
	}

	void Awake()
	{
		// Both images stay hidden until refreshView assigns their sprites.
		transform.Find("k1").GetComponent<Image>().enabled=false;
		transform.Find("k2").GetComponent<Image>().enabled=false;
	}
	IEnumerator Start () {

		// setKit runs only after one frame has passed; with useLeagueSessionVO false, nothing is
		// drawn here.
		yield return null;
		if(useLeagueSessionVO)
		setKit();
	}

	public void setKit()
	{
		LeagueStatusVO lvo=CookieForLeague.currentLeagueData;
		EncounterVO evo=currentEVO;
		if(evo==null)return;
		int myTeam = evo.myTeam;
        // The branch follows whether the player's team is a national team, since club and national
        // kits use different ID sets and fallback kits.
        bool isNationalTour= (TeamsConfigProxy.instance.getTeamVOByID(myTeam).isNationalTeam);
        if(!isNationalTour)
        { 
			// Kits already stored in LeagueClothesSession (above zero) are kept. Only unset ones
			// are filled from the team config: the player's from its own team, the opponent's from
			// the other team. A custom team kit above zero replaces the player's default.
			if(evo.team1 == myTeam)//first match
			{
				if(LeagueClothesSession.myKit<=0)
				{
					LeagueClothesSession.myKit = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).kit;
					if(lvo.customTeamVO.kit>0)LeagueClothesSession.myKit=lvo.customTeamVO.kit;
				}

				if(LeagueClothesSession.enemeyKit<=0)
				{
					LeagueClothesSession.enemeyKit= TeamsConfigProxy.instance.getTeamVOByID(evo.team2).kit;
				}
			}
			else
			{
				if(LeagueClothesSession.myKit<=0)
				{
					LeagueClothesSession.myKit = TeamsConfigProxy.instance.getTeamVOByID(evo.team2).kit;
					if(lvo.customTeamVO.kit>0)LeagueClothesSession.myKit=lvo.customTeamVO.kit;
				}
				if(LeagueClothesSession.enemeyKit<=0)
				{
					LeagueClothesSession.enemeyKit = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).kit;
				}
			}

			// With identical kits the opponent switches to 8, or to 14 if it already wore 8; for
			// example, 8 vs 8 becomes 8 vs 14.
			if(LeagueClothesSession.myKit == LeagueClothesSession.enemeyKit)
			{
				if(LeagueClothesSession.enemeyKit!=8)
				{
					LeagueClothesSession.enemeyKit=8;
				}
				else 
				{
					LeagueClothesSession.enemeyKit=14;
				}
			}

			// Each group is tested once, in this order. If both kits fall in the same group, the
			// opponent's kit is replaced, and that replacement is checked only by later groups.
			// Example: 9 vs 13 passes group B (13 is not in it); group D then holds both and gives
			// 10, which no later group contains.
			System.Collections.Generic.List<int> clubGroupA = new System.Collections.Generic.List<int> { 4, 18, 10, 20, 16, 3 };
			if (clubGroupA.IndexOf(LeagueClothesSession.myKit) != -1)
			{
				if (clubGroupA.IndexOf(LeagueClothesSession.enemeyKit) != -1)
				{
					LeagueClothesSession.enemeyKit = 14;
				}
			}

			System.Collections.Generic.List<int> clubGroupB = new System.Collections.Generic.List<int> { 1, 6, 14, 17, 15, 27, 25, 9, 11 };
			if (clubGroupB.IndexOf(LeagueClothesSession.myKit) != -1)
			{
				if (clubGroupB.IndexOf(LeagueClothesSession.enemeyKit) != -1)
				{
					LeagueClothesSession.enemeyKit = 8;
				}
			}

			System.Collections.Generic.List<int> clubGroupC = new System.Collections.Generic.List<int> { 2, 13 };
			if (clubGroupC.IndexOf(LeagueClothesSession.myKit) != -1)
			{
				if (clubGroupC.IndexOf(LeagueClothesSession.enemeyKit) != -1)
				{
					LeagueClothesSession.enemeyKit = 14;
				}
			}

			System.Collections.Generic.List<int> clubGroupD = new System.Collections.Generic.List<int> { 2, 9, 13 };
			if (clubGroupD.IndexOf(LeagueClothesSession.myKit) != -1)
			{
				if (clubGroupD.IndexOf(LeagueClothesSession.enemeyKit) != -1)
				{
					LeagueClothesSession.enemeyKit = 10;
				}
			}

			System.Collections.Generic.List<int> clubGroupE = new System.Collections.Generic.List<int> { 16, 7 };
			if (clubGroupE.IndexOf(LeagueClothesSession.myKit) != -1)
			{
				if (clubGroupE.IndexOf(LeagueClothesSession.enemeyKit) != -1)
				{
					LeagueClothesSession.enemeyKit = 8;
				}
			}

			System.Collections.Generic.List<int> clubGroupF = new System.Collections.Generic.List<int> { 19, 22, 12 };
			if (clubGroupF.IndexOf(LeagueClothesSession.myKit) != -1)
			{
				if (clubGroupF.IndexOf(LeagueClothesSession.enemeyKit) != -1)
				{
					LeagueClothesSession.enemeyKit = 14;
				}
			}

			System.Collections.Generic.List<int> clubGroupG = new System.Collections.Generic.List<int> { 3, 10 };
			if (clubGroupG.IndexOf(LeagueClothesSession.myKit) != -1)
			{
				if (clubGroupG.IndexOf(LeagueClothesSession.enemeyKit) != -1)
				{
					LeagueClothesSession.enemeyKit = 8;
				}
			}

			System.Collections.Generic.List<int> clubGroupH = new System.Collections.Generic.List<int> { 8, 29, 32 };
			if (clubGroupH.IndexOf(LeagueClothesSession.myKit) != -1)
			{
				if (clubGroupH.IndexOf(LeagueClothesSession.enemeyKit) != -1)
				{
					LeagueClothesSession.enemeyKit = 1;
				}
			}
		}
        else
        {
            // Same fill rule as the club branch, but without the custom team kit.
            if (evo.team1 == myTeam)//first match
            {
                if (LeagueClothesSession.myKit <= 0)
                {
                    LeagueClothesSession.myKit = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).kit;
                }

                if (LeagueClothesSession.enemeyKit <= 0)
                {
                    LeagueClothesSession.enemeyKit = TeamsConfigProxy.instance.getTeamVOByID(evo.team2).kit;
                }
            }
            else
            {
                if (LeagueClothesSession.myKit <= 0)
                {
                    LeagueClothesSession.myKit = TeamsConfigProxy.instance.getTeamVOByID(evo.team2).kit;
                }
                if (LeagueClothesSession.enemeyKit <= 0)
                {
                    LeagueClothesSession.enemeyKit = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).kit;
                }
            }

            // With identical national kits, the opponent moves to 108, or to 114 if it already had
            // 108.
            if (LeagueClothesSession.myKit == LeagueClothesSession.enemeyKit)
            {
                if (LeagueClothesSession.enemeyKit != 108)
                {
                    LeagueClothesSession.enemeyKit = 108;
                }
                else
                {
                    LeagueClothesSession.enemeyKit = 114;
                }
            }
            // Same sequential group rule as for clubs. Example: 101 vs 117 share redList, so the
            // opponent gets 108; blackList holds 108 but not 101, so it stays.
            System.Collections.Generic.List<int> redList = new System.Collections.Generic.List<int> { 101, 106, 109, 114, 115, 117 };
            if (redList.IndexOf(LeagueClothesSession.myKit) != -1)
            {
                if (redList.IndexOf(LeagueClothesSession.enemeyKit) != -1)
                {
                    LeagueClothesSession.enemeyKit = 108;
                }
            }

            System.Collections.Generic.List<int> blueList = new System.Collections.Generic.List<int> { 102, 109, 113, 111, 120 };
            if (blueList.IndexOf(LeagueClothesSession.myKit) != -1)
            {
                if (blueList.IndexOf(LeagueClothesSession.enemeyKit) != -1)
                {
                    LeagueClothesSession.enemeyKit = 114;
                }
            }

            System.Collections.Generic.List<int> whiteList = new System.Collections.Generic.List<int> { 104, 110, 118 };
            if (whiteList.IndexOf(LeagueClothesSession.myKit) != -1)
            {
                if (whiteList.IndexOf(LeagueClothesSession.enemeyKit) != -1)
                {
                    LeagueClothesSession.enemeyKit = 114;
                }

            }
            System.Collections.Generic.List<int> blackList = new System.Collections.Generic.List<int> { 105, 108, 116 };
            if (blackList.IndexOf(LeagueClothesSession.myKit) != -1)
            {
                if (blackList.IndexOf(LeagueClothesSession.enemeyKit) != -1)
                {
                    LeagueClothesSession.enemeyKit = 114;
                }
            }

            System.Collections.Generic.List<int> greenList = new System.Collections.Generic.List<int> { 112, 119 };
            if (greenList.IndexOf(LeagueClothesSession.myKit) != -1)
            {
                if (greenList.IndexOf(LeagueClothesSession.enemeyKit) != -1)
                {
                    LeagueClothesSession.enemeyKit = 114;
                }
            }



        }
            // Runs for both branches, with whatever kits the rules left in the session.
            refreshView(evo);

	}
	/// <summary>
	/// k1 is always the team1 side and k2 the team2 side, so the player's kit goes to whichever
	/// side the player plays. For example, myTeam equal to team2 gives k1 = opponent and k2 =
	/// player.
	/// </summary>
	void refreshView(EncounterVO evo)
	{
		LeagueStatusVO lvo=CookieForLeague.currentLeagueData;

		if(evo==null)return;
		int myTeam =evo.myTeam;

		int k1,k2;
		if(evo.team1 == myTeam)//first match
		{
			k1 = LeagueClothesSession.myKit;
			k2 = LeagueClothesSession.enemeyKit;
		}
		else
		{
			k2 = LeagueClothesSession.myKit;
			k1 = LeagueClothesSession.enemeyKit;
		}

		transform.Find("k1").GetComponent<Image>().enabled=true;
		transform.Find("k2").GetComponent<Image>().enabled=true;
        // Outside the session view, a match between two national teams shows each nation's icon
        // from NationConfProxy. Otherwise, sprites are loaded from Resources at kits/<id>.
        if (!useLeagueSessionVO && TeamsConfigProxy.instance.getTeamVOByID(evo.team1).isNationalTeam && TeamsConfigProxy.instance.getTeamVOByID(evo.team2).isNationalTeam)
        {
            int nation1 = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).nationID;
            string icon1 = NationConfProxy.instance.getNationByID(nation1).icon;
            transform.Find("k1").GetComponent<Image>().sprite = Resources.Load<Sprite>(icon1);
            int nation2 = TeamsConfigProxy.instance.getTeamVOByID(evo.team2).nationID;
            string icon2 = NationConfProxy.instance.getNationByID(nation2).icon;
            transform.Find("k2").GetComponent<Image>().sprite = Resources.Load<Sprite>(icon2);
        }
        else
        {
            transform.Find("k1").GetComponent<Image>().sprite = Resources.Load<Sprite>("kits/"+k1);
            transform.Find("k2").GetComponent<Image>().sprite = Resources.Load<Sprite>("kits/"+k2);
        }
	}
	public void onChangeKit()
	{
		LeagueStatusVO lvo=CookieForLeague.currentLeagueData;
		EncounterVO evo=currentEVO;
		if(evo==null)return;
		GetComponentInParent<Canvas>().enabled=false;

        // The chooser type is taken from team1's national flag.
        bool isNationalTour = (TeamsConfigProxy.instance.getTeamVOByID(evo.team1).isNationalTeam);
        ChooseKitView ckv=ChooseKitView.create(isNationalTour ? ChooseKitViewType.nationalTour : ChooseKitViewType.clubTour);
		// The callback can fire after this view was destroyed, and the flag set in OnDestroy skips
		// all work then. Otherwise the canvas returns, its CanvasGroup fades from 0 to 1 over 0.5
		// seconds, and the captured evo is redrawn through refreshView only, without setKit's fill
		// and clash rules.
		ckv.onClose=()=>{
			if(!_destroyed)
			{
				GetComponentInParent<Canvas>().enabled=true;
				GetComponentInParent<Canvas>().GetComponentInChildren<CanvasGroup>().alpha=0f;
				GetComponentInParent<Canvas>().GetComponentInChildren<CanvasGroup>().DOFade(1,0.5f);
				SoundManager.playSound(SoundManager.instance.slide,0f,1,1);

				refreshView(evo);

			}
		};


	}

	void OnDestroy()
	{
		_destroyed=true;
	}
}
