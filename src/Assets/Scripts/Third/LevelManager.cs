/*
 * Lazily created singleton that loads fixed levels from the "leveldata" XML TextAsset into a
 * lookup by level number and a list per page. getDataByLevel routes to LeagueLevelManager or
 * AcademyLevelManager by GameSession.mode and uses this table only for other modes. reset drops
 * the tables, and the getters reload them when _dic is null. Floats are parsed with the invariant
 * culture, so decimals use a dot on any device locale.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;
using XmlParser;
using UnityEngine.SceneManagement;


public class LevelManager
{
	private static LevelManager _instance;
	/// <summary>
	/// Keyed by level number; a duplicate level overwrites the earlier entry, while maxLevels and
	/// the page list still count both.
	/// </summary>
	Dictionary<int,LevelData> _dic;
	Dictionary<int,List<LevelData>> _pageDic=new Dictionary<int, List<LevelData>>();
	public int maxLevels;

	/// <summary>
	/// Loading happens in the constructor, so the first access to instance parses the whole XML.
	/// </summary>
	public LevelManager()
	{
        setSource();
	}

	public static LevelManager instance 
	{

		get
		{
			if(_instance==null)
			{
				_instance=new LevelManager();
			}
			return _instance;
		}
	}

    public void reset()
    {
        maxLevels=0;
        _dic=null;
        _pageDic=new Dictionary<int, List<LevelData>>();
    }

	void setSource()
	{
	    maxLevels = 0;
		_dic=new Dictionary<int,LevelData>();
		_pageDic=new Dictionary<int, List<LevelData>>();
        // If the resource is missing, Resources.Load returns null and reading .text throws.
        var t=Resources.Load<TextAsset>("leveldata").text;

		var xmlparser = new XMLParser();
		XMLNode xmlnode = xmlparser.Parse(t);
        var lsNode=xmlnode.GetNodeList("LevelData>0>LevelDataNode");
        int count=lsNode.Count;
		for(var i=0;i<count;i++)
		{
            
			var node=lsNode[i] as XMLNode;

			var vo=new LevelData();
			vo.level=int.Parse(node.GetValue("level>0>_text"));
            // A value of 1 means true and any other integer means false; the same rule applies to
            // ballUnmove and useModel.
            vo.haveKeeper=int.Parse(node.GetValue("haveKeeper>0>_text"))==1?true:false;
            vo.ballNoDribble=int.Parse(node.GetValue("ballUnmove>0>_text"))==1?true:false;

            vo.ballPos=stringToVec3(node.GetValue("ballPos>0>_text"));
            vo.ballComeTime=float.Parse(node.GetValue("ballComeTime>0>_text"),CultureInfo.InvariantCulture);
		    // Camera codes 0 to 4; any other value leaves camType at its default.
		    var camType=int.Parse(node.GetValue("camType>0>_text"));
            if(camType==1){vo.camType=CamType.LEFT_CORNOR;}
            if(camType==2){vo.camType=CamType.RIGHT_CORNOR;}
            if(camType==3){vo.camType=CamType.LEFT_SIDE;}
            if(camType==4){vo.camType=CamType.RIGHT_SIDE;}
            if(camType==0){vo.camType=CamType.FORWARD;}

            // Only codes 0 to 2 are mapped, so XML levels never get ForwardCamType.RANDOM.
            var forwardCamType=int.Parse(node.GetValue("forwardCamType>0>_text"));
            if(forwardCamType==0){vo.forwardCamType=ForwardCamType.MIDDLE;}
            if(forwardCamType==1){vo.forwardCamType=ForwardCamType.LEFT;}
            if(forwardCamType==2){vo.forwardCamType=ForwardCamType.RIGHT;}

            // Wind is not read for corner cameras, so it stays 0 there.
            if(vo.camType!=CamType.LEFT_CORNOR&&vo.camType!=CamType.RIGHT_CORNOR)
            {
                vo.wind=float.Parse(node.GetValue("wind>0>_text"),CultureInfo.InvariantCulture);
                if(vo.wind>0)
                {
                    // The wind direction is drawn at load time, so it stays fixed until the table
                    // is reloaded.
                    var dir=new Vector3(UnityEngine.Random.Range(-1,1f),0,UnityEngine.Random.Range(-1,1f)).normalized;
                    vo.windVel=dir*(0.2f+vo.wind*0.8f);
                }
            }
			vo.playerWallNum=int.Parse(node.GetValue("playerWallNum>0>_text"));

			vo.keeperDis=float.Parse(node.GetValue("keeperDis>0>_text"),CultureInfo.InvariantCulture);
            // Every XML level uses ground 3.
            vo.groundID=3;
            // The useModel tag is optional; when it is empty or missing, useModel stays false.
            if(string.IsNullOrEmpty(node.GetValue("useModel>0>_text"))==false)
            {
                vo.useModel=int.Parse(node.GetValue("useModel>0>_text"))==1?true:false;
            }
			// Kick codes 0 to 6; any other value keeps the field initializer CORNOR.
			var kickType=int.Parse(node.GetValue("kickType>0>_text"));
			if(kickType==0)
			{
				vo.kickType=KickType.NORMAL;
			}
			if(kickType==1)
			{
				vo.kickType=KickType.CORNOR;
			}
			if(kickType==2)
			{
				vo.kickType=KickType.SLIDELINE;
			}
			if(kickType==3)
			{
				vo.kickType=KickType.FREEKICK;
			}
			if(kickType==4)
			{
				vo.kickType=KickType.PENALTY;
			}
			if(kickType==5)
			{
				vo.kickType=KickType.PASS;
			}
			if(kickType==6)
			{
				vo.kickType=KickType.DRIBBLE;
			}
            vo.tuto=int.Parse(node.GetValue("tuto>0>_text"));
            // Each enemey or friend tag holds one "x|y|z" position; absent tags leave the lists
            // empty.
            var xNodes=node.GetNodeList("enemey");
            if(xNodes!=null)
            {
                for(var j=0;j<xNodes.Count;j++)
                {
                    var xnode=xNodes[j] as XMLNode;
                    vo.enemeys.Add(stringToVec3(xnode.GetValue("_text")));
                }
            }
            var fNodes=node.GetNodeList("friend");
            if(fNodes!=null)
            {
                for(var j=0;j<fNodes.Count;j++)
                {
                    var xnode=fNodes[j] as XMLNode;
                    vo.friends.Add(stringToVec3(xnode.GetValue("_text")));
                }
            }
			setPageData(vo);
			_dic[vo.level]=vo;
            maxLevels++;
		}
	}

    void setPageData(LevelData vo)
    {
        if(_pageDic.ContainsKey(vo.page)==false)
        {
            _pageDic[vo.page]=new List<LevelData>();
        }
        _pageDic[vo.page].Add(vo);
    }

    /// <summary>
    /// In league mode the level argument is ignored and the last generated league level is
    /// returned.
    /// </summary>
    public LevelData getDataByLevel(int level)
    {
        if(GameSession.mode==GameMode.LEAGUE)
        {
            return LeagueLevelManager.getLevelData();
        }
        if(GameSession.mode==GameMode.ACADEMY)
        {
            return AcademyLevelManager.getLevelData(level);
        }
		// The table is rebuilt after reset; an unknown level returns null.
		if(_dic==null)
		{
			setSource();
		}
		if(_dic.ContainsKey(level))
		{
			return _dic[level];
		}
		return null;
	}

    /// <summary>
    /// Returns the cached list itself, so changes made by the caller affect the table. An unknown
    /// page gets a new empty list.
    /// </summary>
    public List<LevelData> getDataByPage(int page)
    {
        if(_dic==null)
        {
            setSource();
        }
        if(_pageDic.ContainsKey(page))
        {
            return _pageDic[page];
        }
        return new List<LevelData>();
    }

    /// <summary>
    /// True when the next level is missing or on another page; for example, level 5 is on page 1
    /// and level 6 on page 2, so it returns true. It throws if the level itself is not found.
    /// </summary>
    public bool isLastLevelInPage(int level)
    {
        var currentPage = LevelManager.instance.getDataByLevel(level).page;
        var nVO = LevelManager.instance.getDataByLevel(level+1);
        if(nVO==null||nVO.page!=currentPage)
        {
            return true;
        }
        return false;
    }

    public Dictionary<int,List<LevelData>> pageDic
    {
        get
        {
            return _pageDic;
        }
    }

    /// <summary>
    /// Splits on '|', so "1.5|0|-2" gives (1.5, 0, -2); fewer than three parts throws.
    /// </summary>
    Vector3 stringToVec3(string str)
    {
        var vec=new Vector3();
        var strs=str.Split('|');  
        vec.x=float.Parse(strs[0],CultureInfo.InvariantCulture); 
        vec.y=float.Parse(strs[1],CultureInfo.InvariantCulture); 
        vec.z=float.Parse(strs[2],CultureInfo.InvariantCulture); 
        return vec;
    }

}
