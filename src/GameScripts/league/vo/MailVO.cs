/*
 * Serializable inbox message. Its type is compared with the static string constants, and each
 * constant's value equals its field name. The award fields hold coins, gems or an item, and
 * awardGot and readed track what the player has done with the message.
 */
using System;

[Serializable]
public class MailVO
{
	public string type;
	public int team;
	public bool readed;
	public int awardCoins;
	public int awardGems;
	public bool awardGot;
	public int startRound;
	public int itemID;
	public int gtNum;
	public int id;


	/// <summary>
	/// Defaults to 10 unless the sender sets it.
	/// </summary>
	public int freeRound=10;

	public bool isForContrast{
		get{
			// Matches any type that begins with "CONTRACT_"; a null type throws here.
			return type.StartsWith("CONTRACT_");
		}
	}

	//开始一个赛季
	public static string CLUB_NEW_JOIN="CLUB_NEW_JOIN";
	//赛季过半
	public static string CLUB_HALF_CHAMPION="CLUB_HALF_CHAMPION";
	//上赛季最佳射手
	public static string CLUB_OWN_SCORER="CLUB_OWN_SCORER";
	//帽子戏法
	public static string CLUB_HAT_TRICK="CLUB_HAT_TRICK";
	//连续3场胜利
	public static string CLUB_WIN_3="CLUB_WIN_3";
	//连续5场胜利
	public static string CLUB_WIN_5="CLUB_WIN_5";
	//连续10场胜利
	public static string CLUB_WIN_10="CLUB_WIN_10";
	//连续3场输
	public static string CLUB_LOSE_3="CLUB_LOSE_3";
	//连续5场输
	public static string CLUB_LOSE_5="CLUB_LOSE_5";
	//连续差评
	public static string CLUB_POOR_PERFORMENCE="CLUB_POOR_PERFORMENCE";
	//连续评级为好
	public static string CLUB_GOOD_PERFORMENCE="CLUB_GOOD_PERFORMENCE";
	//连续评级为优秀
	public static string CLUB_GREAT_PERFORMENCE="CLUB_GREAT_PERFORMENCE";
	//连续评级为出色
	public static string CLUB_AMAZING_PERFORMENCE="CLUB_AMAZING_PERFORMENCE";
	//连续评级为完美
	public static string CLUB_PERFECT_PERFORMENCE="CLUB_PERFECT_PERFORMENCE";
	//设置期望球队
	public static string SET_EXPECT_TEAM="SET_EXPECT_TEAM";
	//免费送战靴
	public static string FREE_SHOES="FREE_SHOES";
	//免费送体力
	public static string FREE_ENERGY="FREE_ENERGY";
	//赠送钻石
	public static string FREE_GEMS="FREE_GEMS";
	//道具过期
	public static string ITEM_EXPIRE="ITEM_EXPIRE";
	/// <summary>
	/// Message type whose value is "REVIEW".
	/// </summary>
	public static string REVIEW="REVIEW";

	/// <summary>
	/// Three star-man types that differ only by the number at the end.
	/// </summary>
	public static string CLUB_STAR_MAN_5="CLUB_STAR_MAN_5";
	public static string CLUB_STAR_MAN_10="CLUB_STAR_MAN_10";
	public static string CLUB_STAR_MAN_20="CLUB_STAR_MAN_20";
	//荣获最佳球员
	public static string BEST_PLAYER="BEST_PLAYER";

	//冠军联赛冠军
	public static string CUP_CHAMPION_LEAGUE="CUP_CHAMPION_LEAGUE";
	//国家杯冠军
	public static string CUP_CHAMPION_NATION="CUP_CHAMPION_NATION";
	//国家杯
	public static string CUP_END_NATION="CUP_END_NATION";
	/// <summary>
	/// League counterpart of CUP_END_NATION.
	/// </summary>
	public static string CUP_END_LEAGUE="CUP_END_LEAGUE";

	//加入国家队
	public static string JOIN_NATIONAL_TEAM="JOIN_NATIONAL_TEAM";

	//符合世界杯要求
	public static string JOIN_WC_CONDITION="JOIN_WC_CONDITION";

}
