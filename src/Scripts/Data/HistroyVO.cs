/*
 * Serializable records for a saved career slot: HistroyVO holds one career entry along with its
 * round and cup records, and CupHistoryVO holds one cup result. CookieForHistory stores lists of
 * HistroyVO per slot.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class HistroyVO
{
    public int team;
    public string playerName;
    public int season;
    public int teamOrder;
    public int scorerOrder;
    public int assistOrder;
    public int bestTrainGoals; //2017-06-17 训练模式最好成绩
    public int year;
    public int age;
    public int points;
    public string leagueIndex;
    public bool finishContract;

    /// <summary>
    /// The list fields start initialised, so a newly built record never has null lists.
    /// </summary>
    public List<RoundRecords> roundRecords = new List<RoundRecords>(); //每年的match历史

    //2017-5-15 增加 训练难度， 如果时丢失了，就默认是1
    public int diffculty = 1;

    //2017-6-19 增加 训练次数
    public int trainTimes = 1;

    public List<CupHistoryVO> cupRecords = new List<CupHistoryVO>(); //2017-11-21杯赛存储
}

[Serializable]
public class CupHistoryVO {
    public int cupID;
    public int order; //名次
    public int playerGoals;
    public int playerAssists;
    public int team;
    public int playedRounds;
    public int goalOrder; //进球榜名次
    public int assistOrder; //助攻榜名次
}
