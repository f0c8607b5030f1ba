/*
 * Serializable save state of one career: identity, league and cup tables, season and round,
 * currencies, contracts, mails and items. Age and year are derived from season, and goal and
 * assist totals are summed from records. The item methods keep _usingItemIDs limited to bought,
 * unexpired items with no duplicates, and allow at most one canUseOnlyOne item for each useType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LeagueStatusVO
{
	public string myPlayerName;

	public int myTeam;

	public int myNationalTeam;

	public string myLeagueIndex;

	public int myPlayerNumber=9;

	public int difficulty=1;

	public int joinNationalTeamLv;

	public int myNation;


	public PlayerSkillVO skill=new PlayerSkillVO();

	public int lastAddSKillDex=-1;

	public int lastLevelShowed=1;

	public List<CupStatusVO> cupStatus=new List<CupStatusVO>();

	/// <summary>
	/// Keyed by league index; myTeamStatus and the schedule views look up myLeagueIndex here.
	/// </summary>
	public Dictionary<string,List<TeamStatusVO>> teamsStatus=new Dictionary<string, List<TeamStatusVO>>();

	public int round=1;

	public int season=1;

	public int initAge=17;
	/// <summary>
	/// Example: initAge 17 in season 3 gives age 19.
	/// </summary>
	public int age{
		get{
			return initAge+season-1;
		}
	}

	public double lastTrainTime=0;

	public double lastGotDailyAwardTime=0;

	public int getDailyAwardNum=0;

	public CustomTeamVO customTeamVO=new CustomTeamVO();

	public int exp;

	public int startYear=2017;
	/// <summary>
	/// Example: startYear 2017 in season 3 gives year 2019.
	/// </summary>
	public int year{
		get{
			return startYear+season-1;
		}
	}

	public int lastWatchADWeek=-12;

	public List<int> boughtCeleAnis=new List<int>();

	public double energyBeginTime=0d;

	public List<EventMatchResultVO> finishedEvents=new List<EventMatchResultVO>();

	public int saveSlotID;

	public string date;

	public List<RoundRecords> records=new List<RoundRecords>();

	/// <summary>
	/// Summed over all records on every access, so the cost grows with the number of rounds played.
	/// </summary>
	public int playerGoals{
		get{int res=0;
		records.ForEach (p => {
			res+=p.playerGoals;
		});
		return res;
		}
	}

	public int playerAssists{
		get{int res=0;
		records.ForEach (p => {
			res+=p.assist;
		});
		return res;
		}
	}

	public bool retired;

	public int bestTrainGoals;

	public TeamStatusVO myTeamStatus
	{
		get
		{
			// Throws if myLeagueIndex has no entry, and returns null if myTeam is not in that
			// league's list.
			return teamsStatus[myLeagueIndex].Find(p=>p.id==myTeam);
		}
	}

	public bool finalAwardGot=false;

	public int energy=5;

	public int maxReplays=5;

	public bool sharedVideo=false;

	public bool energyRecoverFast=false;

	public bool moreClothes=false;

	public bool gotFreeEnergy;
	public double noLimitEnergyStartServerTime;
	public double noLimitEnergyStartTime;
	public bool haveNoLimitEnergyItem;

	public int bg;
	public int celeAni;

	public int gems=0;

	public int gotGems=0;

	public int usedGems=0;

	public List<PendingContractVO> pendingContracts=new List<PendingContractVO>();

	public List<MailVO> mails=new List<MailVO>();

	public ContractVO myContract;

	public PendingContractVO nextContract;

	public bool isAllSeasonEnd{
		get{
			// True once round passes the configured maximum; for example, with 38 rounds it
			// becomes true at round 39.
			return round>LeagueConfProxy.instance.maxRounds;
		}
	}

	public int totalWeeks;

	public List<int> expectTeams=new List<int>();

	public List<BoughtItemVO> boughtItems=new List<BoughtItemVO>();

	/// <summary>
	/// A new list is built on each call, in _usingItemIDs order; ids with no matching bought item
	/// are skipped, and editing the result does not change the state.
	/// </summary>
	public List<BoughtItemVO> usingItems{
		get{
			List<BoughtItemVO> list=new List<BoughtItemVO>();

			for(int i=0;i<_usingItemIDs.Count;i++){
				var r=boughtItems.Find(p=>p.item.id==_usingItemIDs[i]);
				if(r!=null){
					list.Add(r);
				}
			}
			return list;
		}
	}

	/// <summary>
	/// Change this through addUsingItem and removeUsingItem so that their checks apply.
	/// </summary>
	public List<int> _usingItemIDs=new List<int>();

	public int coin=0;

	public bool finishContract=false;

	/// <summary>
	/// In order, this rejects an item that is not bought, is expired, or is already in use. It then
	/// removes any conflicting item before adding the id.
	/// </summary>
	public void addUsingItem(int itemID){
		var bi=boughtItems.Find(p=>p.item.id==itemID);
		if(bi==null){
			Debug.LogError(itemID+" can't be find in boughtItems");
			return;
		}
		if(bi.expired){
			Debug.LogError(itemID+" expired");
			return;
		}
		var ui=usingItems.Find(p=>p.item.id==itemID);
		if(ui!=null){
			Debug.LogWarning(itemID+" is in using ");
			return;
		}

		// The conflict is an in-use canUseOnlyOne item with the same useType; the new item's own
		// canUseOnlyOne flag is not checked.
		var canUseOnlyOne=usingItems.Find(p=>p.item.canUseOnlyOne&&p.item.useType==bi.item.useType);
		if(canUseOnlyOne!=null){
			//这把要删除 不能2个武器
			removeUsingItem(canUseOnlyOne.item.id);
		}

		_usingItemIDs.Add(itemID);
		Debug.Log("add using item "+bi.item.id);
	}

	public void removeUsingItem(int itemID){
		var ui=usingItems.Find(p=>p.item.id==itemID);
		if(ui!=null){
			_usingItemIDs.Remove(itemID);
			Debug.Log("remove using item "+itemID);
		}else{
			Debug.LogWarning(itemID+" can't be removed from usingItems because it's not in usingItems");
		}
	}

	/// <summary>
	/// For an owned item, lowering usedRounds adds rounds. For example, with totalRounds 5,
	/// usedRounds 3 and a grant of 2, usedRounds becomes 1 and leftRounds becomes 4; usedRounds may
	/// go below zero. A new item starts with leftRounds equal to the grant. In both cases the time
	/// clock restarts.
	/// </summary>
	public void addFreeItem(int itemID,int totalRounds){
		var bi=boughtItems.Find(p=>p.item.id==itemID);
		if(bi!=null){
			bi.usedRounds-=totalRounds;
			bi.startTime=GMTTimer.instance.nowLocalSeconds;
		}else{
			var bv=new BoughtItemVO();
			bv.itemID=itemID;
			bv.startTime=GMTTimer.instance.nowLocalSeconds;
			bv.usedRounds=bv.item.totalRounds-totalRounds;
			boughtItems.Add(bv);
		}

	}

	/// <summary>
	/// Buying an owned item again resets its round counters and clock instead of adding a second
	/// entry.
	/// </summary>
	public void addItem(int itemID){
		var bi=boughtItems.Find(p=>p.item.id==itemID);
		if(bi!=null){
			bi.totalUsedRounds=0;
			bi.usedRounds=0;
			bi.startTime=GMTTimer.instance.nowLocalSeconds;
		}else{
			var bv=new BoughtItemVO();
			bv.itemID=itemID;
			bv.startTime=GMTTimer.instance.nowLocalSeconds;
			boughtItems.Add(bv);
		}
	}

	/// <summary>
	/// Only an expired item can be removed. It is taken out of the using list first, so no orphaned
	/// id stays in _usingItemIDs.
	/// </summary>
	public void removeItem(int itemID){

		var bi=boughtItems.Find(p=>p.item.id==itemID);
		if(bi!=null&&!bi.expired){
			Debug.LogError(itemID+" can't be remove because it's not expired");
			return;
		}

		if(bi==null){
			Debug.LogError(itemID+" can't be remove because it's not in boughtList");
			return;
		}

		var bui=usingItems.Find(p=>p.item.id==itemID);
		if(bui!=null){
			removeUsingItem(itemID);
		}
		else{
			Debug.LogWarning(itemID+"  removing a item that not in usingItems ? "+itemID);
		}

		boughtItems.Remove(bi);
	}

	public List<BoughtItemVO> getUsingItems(int type){
		// This filters on item.type, not useType, which addUsingItem uses for its exclusivity
		// check.
		var list=usingItems.FindAll(p=>p.item.type==type);
		return list;
	}
}
