/*
 * Fills a cup's team list and assigns group-stage groups. Cups drawn from club leagues take fixed
 * table positions and then trim the surplus at random. National-team cups use a fixed 2018 World
 * Cup line-up or a zone-filtered ranking with some luck added, and can swap in the player's
 * national team. setTeamGroupForGroupStage then sends teams to groups in turn, optionally
 * spreading strong seeds first, and the 2018 World Cup uses fixed groups.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class InitTeamsForCup {

	public InitTeamsForCup () {
	}

	public static CupStatusVO setTeamsForLeague (int cupDex) {
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		CupStatusVO CP = statusVO.cupStatus.Find (p => p.cupID == cupDex);

		List<string> leagueTiers = new List<string> ();
		List<TeamStatusVO> weakTeams = new List<TeamStatusVO> ();

		// Each entry takes the teams ranked minOrder to maxOrder (1-based) in its league. In the
		// starting year the ranking is by ability; later it is by standings.
		CP.info.teams.ForEach (p => {
			string teamDex = p.leagueDex;
			List<TeamStatusVO> allTeams = new List<TeamStatusVO> ();
			if (statusVO.year == statusVO.startYear) {
				allTeams = StatisticsUtil.getSortedTeamsByAbility (teamDex);
			} else {
				allTeams = StatisticsUtil.getSortedTeams (teamDex);
			}

			for (int i = p.minOrder - 1; i <= p.maxOrder - 1; i++) {
				TeamStatusVO teamStatusVO = new TeamStatusVO ();
				teamStatusVO.cupID = cupDex;
				teamStatusVO.id = allTeams [i].id;
				WorldSimulator.resetTeamStatusVO (teamStatusVO);
				CP.teamsStatus.Add (teamStatusVO);

				// Only single-position entries that are not the player's club can be dropped
				// later. For example, 18 gathered teams with maxTeams 16 means 2 of these are
				// removed at random.
				if (p.minOrder == p.maxOrder && statusVO.myTeam != teamStatusVO.id) {
					weakTeams.Add (teamStatusVO);
				}
			}
		});

		//如果杯赛设置了max team 那么移除多余队伍
		for (int i = CP.teamsStatus.Count - CP.info.maxTeams, j = 0; j < i; j++) {
			TeamStatusVO removeItem = weakTeams [UnityEngine.Random.Range (0, weakTeams.Count)];
			weakTeams.Remove (removeItem);
			CP.teamsStatus.Remove (removeItem);
		}

		if (CP.teamsStatus.Count != CP.info.maxTeams) {
			Debug.LogError ("cup error");
		}

		return CP;
	}

	public static CupStatusVO setTeamsForNational (int cupID, bool forceMyTeamIn = true) {
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		CupStatusVO CP = statusVO.cupStatus.Find (p => p.cupID == cupID);

		if (is2018WC (CP)) {
			TeamsConfigProxy.instance.nationalTeamList.ForEach (p => {
				if (p.group2018 != 0) {
					TeamStatusVO teamStatusVO = new TeamStatusVO ();
					teamStatusVO.cupID = cupID;
					teamStatusVO.id = p.id;
					WorldSimulator.resetTeamStatusVO (teamStatusVO);
					CP.teamsStatus.Add (teamStatusVO);
				} 
			});

			if (CP.teamsStatus.Count != 32) {
				Debug.LogError ("error");
			}

		} else {
			List<TeamVO> allTeams = TeamsConfigProxy.instance.nationalTeamList.FindAll (p => {
				return CP.info.zone == 0 || NationConfProxy.instance.getNationByID (p.nationID).zone == CP.info.zone;
			});

			Dictionary<int, int> luck = new Dictionary<int, int> ();
			// Random.Range with ints excludes the maximum, so each team gets a bonus of 0–9 added
			// to its ability. The list is then sorted from highest to lowest, and the first
			// maxTeams teams are taken.
			allTeams.ForEach (p => luck [p.id] = UnityEngine.Random.Range (0, 10));
			allTeams.Sort ((p1, p2) => {
				int r1 = luck [p1.id];
				int r2 = luck [p2.id];

				if (p1.ability + r1 > p2.ability + r2) {
					return -1;
				} else if (p1.ability + r1 < p2.ability + r2) {
					return 1;
				}

				return 0;
			});

			for (int i = 0; i < CP.info.maxTeams; i++) {
				TeamStatusVO teamStatusVO = new TeamStatusVO ();
				teamStatusVO.cupID = cupID;
				teamStatusVO.id = allTeams [i].id;
				WorldSimulator.resetTeamStatusVO (teamStatusVO);
				CP.teamsStatus.Add (teamStatusVO);
			}
		}

		if (forceMyTeamIn && statusVO.myNationalTeam != 0) {
			if (CP.info.zone == 0 || CP.info.zone == NationConfProxy.instance.getNationByID (statusVO.myNationalTeam).zone) {
				bool myTeamIn = CP.teamsStatus.Find (p => p.id == statusVO.myNationalTeam) != null;

				if (!myTeamIn) {
					// This looks for the weakest team, by base ability, from the zone of the
					// player's nation. If that zone has no team in the cup, the weakest team
					// overall is used, and the player's national team takes its place.
					List<TeamStatusVO> zoneTeams = CP.teamsStatus.FindAll (p => {
						int nationID = TeamsConfigProxy.instance.getTeamVOByID (p.id).nationID;
						int zone = NationConfProxy.instance.getNationByID (nationID).zone;

						return zone == NationConfProxy.instance.getNationByID (statusVO.myNation).zone;
					});	

					if (zoneTeams.Count == 0) {
						zoneTeams = new List<TeamStatusVO> (CP.teamsStatus.ToArray ());
					}

					zoneTeams.Sort ((p1, p2) => {
						if (TeamsConfigProxy.instance.getTeamVOByID (p1.id).ability > TeamsConfigProxy.instance.getTeamVOByID (p2.id).ability) {
							return -1;
						} else if (TeamsConfigProxy.instance.getTeamVOByID (p1.id).ability 
						           < TeamsConfigProxy.instance.getTeamVOByID (p2.id).ability) {
							return 1;
						}

						return 0;
					});

					int replaceTeam = zoneTeams [zoneTeams.Count - 1].id;
					int replaceIndex = CP.teamsStatus.FindIndex (p => p.id == replaceTeam);

					CP.teamsStatus [replaceIndex] = new TeamStatusVO ();
					CP.teamsStatus [replaceIndex].cupID = cupID;
					CP.teamsStatus [replaceIndex].id = statusVO.myNationalTeam;
					WorldSimulator.resetTeamStatusVO (CP.teamsStatus [replaceIndex]);

					// The team that was pushed out is recorded so that group assignment can give
					// its 2018 group to the player's team.
					CP.replacedNationalTeam = replaceTeam;
				}
			}
		}

		if (CP.teamsStatus.Count != CP.info.maxTeams) {
			Debug.LogError ("cup error");
		}

		return CP;
	}

	public static void setTeamGroupForGroupStage (CupStatusVO cvo, bool avoidSeed = false) {
		int group = 0;
		// A cup with 32 teams fills knokoutTeams32, and any other size fills knokoutTeams16.
		List<KnokoutTeam> knokoutTeams = cvo.info.maxTeams == 32 ? cvo.knokoutTeams32 : cvo.knokoutTeams16;
		knokoutTeams.Clear ();

		//如果是世界杯
		if (is2018WC (cvo)) {
			cvo.teamsStatus.ForEach (p => {
				KnokoutTeam knokoutTeam = new KnokoutTeam ();
				knokoutTeam.group = TeamsConfigProxy.instance.getTeamVOByID (p.id).group2018 - 1;
				//适配有时要换队的问题
				if (knokoutTeam.group < 0) {
					knokoutTeam.group = TeamsConfigProxy.instance.getTeamVOByID (cvo.replacedNationalTeam).group2018 - 1;
				}
				knokoutTeam.team = p.id;
				knokoutTeams.Add (knokoutTeam);
			});
		} else {
			if (!avoidSeed) {
				// Teams are dealt to groups in turn: with 4 groups, teams 0–7 go to groups
				// 0,1,2,3,0,1,2,3.
				cvo.teamsStatus.ForEach (p => {
					KnokoutTeam knokoutTeam = new KnokoutTeam ();
					knokoutTeam.group = group;
					knokoutTeam.team = p.id;
					knokoutTeams.Add (knokoutTeam);

					group++;

					if (group >= cvo.info.groupNumInGroupStage) {
						group = 0;
					}
				});
			} else {
				List<TeamStatusVO> seedTeams = new List<TeamStatusVO> ();
				List<TeamStatusVO> unSeedTeams = new List<TeamStatusVO> ();

				cvo.teamsStatus.ForEach (p => {
					if (isSeedTeam (p.id)) {
						seedTeams.Add (p);
					} else {
						unSeedTeams.Add (p);
					}
				});

				seedTeams.ForEach (p => {
					KnokoutTeam knokoutTeam = new KnokoutTeam ();
					knokoutTeam.group = group;
					knokoutTeam.team = p.id;
					knokoutTeams.Add (knokoutTeam);

					group++;

					if (group >= cvo.info.groupNumInGroupStage) {
						group = 0;
					}
				});

				// The rotation carries on from where the seeds stopped. With 4 groups and 2 seeds,
				// the seeds go to groups 0 and 1 and the first unseeded team goes to group 2.
				unSeedTeams.ForEach (p => {
					KnokoutTeam knokoutTeam = new KnokoutTeam ();
					knokoutTeam.group = group;
					knokoutTeam.team = p.id;
					knokoutTeams.Add (knokoutTeam);

					group++;

					if (group >= cvo.info.groupNumInGroupStage) {
						group = 0;
					}
				});
			}
		}
	}

	static bool isSeedTeam (int teamID) {
		// Teams with ability 90 or more count as seeds.
		return TeamsConfigProxy.instance.getTeamVOByID (teamID).ability >= 90;
	}

	static bool is2018WC (CupStatusVO cvo) {
		int year = CookieForLeague.currentLeagueData.year;
		return year == 2018 && cvo.info.isWC;
	}
}
