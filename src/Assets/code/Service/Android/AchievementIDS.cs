/*
 * Holds the achievement keys and the shared lookup tables that AchievementUtil reads. Each key is
 * a string constant; GpgIdMap turns a key into the ID sent to PlayGamesPlatform.ReportProgress,
 * CountDictionary gives the target count for the five keys that progress by counting, and
 * ProgressDictionary caches a running count per key for the session. The tables are static and
 * mutable, so every caller shares one copy, and ProgressDictionary starts empty and is filled
 * lazily by AchievementUtil.increase from PlayerPrefs.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using SimpleJson;
using System.Collections.Generic;
using UnityEngine;

public class AchievementIDS
{
    /// <summary>
    /// The constant's value, not its field name, is the dictionary key everywhere, so two constants
    /// with the same value would make the GpgIdMap initializer throw when the class is first used.
    /// </summary>
    public const string achievement_first_contract = "com.bravavel.footballlegend.achievement.firstcontact";
    public const string achievement_hat_trick = "com.bravavel.footballlegend.achievement.hattrick";
    public const string achievement_first_goal = "com.bravavel.footballlegend.achievement.firstgoal";
    public const string achievement_first_assist = "com.bravavel.footballlegend.achievement.firstassist";
    public const string achievement_freekick_master = "com.bravavel.footballlegend.achievement.freekickmaster";
    public const string achievement_top_club = "com.bravavel.footballlegend.achievement.topclub";
    public const string achievement_top_scorer_10_times = "com.bravavel.footballlegend.achievement.topscorer10times";
    public const string achievement_key_man = "com.bravavel.footballlegend.achievement.keyman";
    public const string achievement_loyalty = "com.bravavel.footballlegend.achievement.loyalty";
    public const string achievement_1000_goals = "com.bravavel.footballlegend.achievement.1000goals";
    public const string achievement_20_seasons = "com.bravavel.footballlegend.achievement.20seasons";
    public const string achievement_champions_10_times = "com.bravavel.footballlegend.achievement.champions10times";
    public const string achievement_500_assists = "com.bravavel.footballlegend.achievement.500assists";
    public const string achievement_unstopable = "com.bravavel.footballlegend.achievement.unstopable";
    public const string achievement_own_goal = "com.bravavel.footballlegend.achievement.owngoal";
    public const string achievement_nice_boots = "com.bravavel.footballlegend.achievement.nicekit";
    public const string achievement_10_star_man = "com.bravavel.footballlegend.achievement.starman";
    public const string achievement_local_hero = "com.bravavel.footballlegend.achievement.localhero";
    public const string achievement_retirement = "com.bravavel.footballlegend.achievement.retirement";
    public const string achievement_pass_master = "com.bravavel.footballlegend.achievement.passmaster";
    public const string achievement_golden_ball = "com.bravavel.footballlegend.achievement.goldenball";
    public const string achievement_champion_cup = "com.bravavel.footballlegend.achievement.championcup";
    public const string achievement_union_cup = "com.bravavel.footballlegend.achievement.unioncup";

    public const string achievement_world_champion = "com.bravavel.footballlegend.achievement.worldchampion";
    public const string achievement_euro_champion = "com.bravavel.footballlegend.achievement.eurochampion";
    public const string achievement_asia_champion = "com.bravavel.footballlegend.achievement.asiachampion";
    public const string achievement_copa_america = "com.bravavel.footballlegend.achievement.copaamerica";
    public const string achievement_lib_cup = "com.bravavel.footballlegend.achievement.libertadores";



    /// <summary>
    /// Running count per key for this session; an entry exists only after increase has loaded the
    /// stored PlayerPrefs value for that key, so a missing entry means not yet loaded rather than
    /// zero.
    /// </summary>
    public static Dictionary<string, int> ProgressDictionary = new Dictionary<string, int>();

    /// <summary>
    /// Target counts used as the denominator in AchievementUtil.increase; only these five keys may
    /// be passed to increase, and any other key throws KeyNotFoundException there. Example: 250
    /// stored goals for achievement_1000_goals report 250 / 1000 * 100 = 25 percent.
    /// </summary>
    public static Dictionary<string, int> CountDictionary = new Dictionary<string, int>
    {
        {achievement_1000_goals, 1000 },
        {achievement_20_seasons, 20 },
        {achievement_champions_10_times, 10 },
        {achievement_top_scorer_10_times, 10 },
        {achievement_500_assists, 500 },
    };

    /// <summary>
    /// Every constant above has exactly one entry here; some map to their own value, others to a
    /// separate string. ReportAchievement indexes this map directly, so a key absent here throws
    /// KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, string> GpgIdMap = new Dictionary<string, string>
    {
        {achievement_top_scorer_10_times, "YOUR_GPG_ACHIEVEMENT_ID_TOP_SCORER_10_TIMES" },
        {achievement_key_man, "YOUR_GPG_ACHIEVEMENT_ID_KEY_MAN" },
        {achievement_top_club, "YOUR_GPG_ACHIEVEMENT_ID_TOP_CLUB" },
        {achievement_freekick_master, "YOUR_GPG_ACHIEVEMENT_ID_FREEKICK_MASTER" },
        {achievement_first_contract, "YOUR_GPG_ACHIEVEMENT_ID_FIRST_CONTRACT" },
        {achievement_500_assists, "YOUR_GPG_ACHIEVEMENT_ID_500_ASSISTS" },
        {achievement_10_star_man, "YOUR_GPG_ACHIEVEMENT_ID_STAR_MAN" },
        {achievement_champion_cup, achievement_champion_cup },
        {achievement_first_assist, achievement_first_assist },
        {achievement_retirement, achievement_retirement },
        {achievement_golden_ball, achievement_golden_ball },
        {achievement_pass_master, achievement_pass_master },
        {achievement_lib_cup, "YOUR_GPG_ACHIEVEMENT_ID_LIB_CUP" },
        {achievement_asia_champion, achievement_asia_champion },
        {achievement_local_hero, achievement_local_hero },
        {achievement_champions_10_times,achievement_champions_10_times },
        {achievement_20_seasons, achievement_20_seasons },
        {achievement_world_champion, achievement_world_champion },
        {achievement_nice_boots, "YOUR_GPG_ACHIEVEMENT_ID_NICE_BOOTS" },
        {achievement_own_goal, achievement_own_goal },
        {achievement_copa_america, achievement_copa_america },
        {achievement_loyalty, achievement_loyalty },
        {achievement_union_cup, achievement_union_cup },
        {achievement_first_goal, achievement_first_goal },
        {achievement_hat_trick,achievement_hat_trick },
        {achievement_1000_goals, achievement_1000_goals },
        {achievement_unstopable, achievement_unstopable },
        {achievement_euro_champion, achievement_euro_champion },
    };

}
