/*
 * Serializable description of one level, holding kick type, cameras, ball, keeper and player
 * positions, wind and flags. LevelManager fills it from XML and LeagueLevelManager fills it at
 * random. Read-only properties derive the kick and camera category, and the Range attributes only
 * bound Inspector sliders.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[Serializable()]
public class LevelData
{
    public int level;
	/// <summary>
	/// Levels are grouped five per page: levels 1 to 5 are page 1, level 6 is page 2, and level 0
	/// is page 0.
	/// </summary>
	public int page{get{return Mathf.CeilToInt(level/5f);}}
	public bool haveKeeper;
    public bool useModel;
	public int playerWallNum;
    public CamType camType;
    public ForwardCamType forwardCamType;
    [Range(0f,1f)]
	public float wind;
    [Range(0f,1.5f)]
    public float ballComeTime;

    public int tuto;

    public bool bullEye=false;
    public bool showBezier=false;
    public bool ballNoDribble=false;
    public bool isGT=false;
    public Vector3 ballPos=default(Vector3);
    [Range(2.5f,12)]
    public float keeperDis=3f;

    [HideInInspector]
    public int groundID=1;

	/// <summary>
	/// Positions of opponents and teammates; generators append to these lists, which start empty.
	/// </summary>
	public List<Vector3> enemeys=new List<Vector3>();
    public List<Vector3> friends=new List<Vector3>();

    public KickType kickType=KickType.CORNOR;

    [HideInInspector]
    public Vector3 windVel=Vector3.zero;

    public bool isCornorCam{get{return camType==CamType.LEFT_CORNOR||camType==CamType.RIGHT_CORNOR;}}
    public bool isSideCam{get{return camType==CamType.LEFT_SIDE||camType==CamType.RIGHT_SIDE;}}

    public bool isPass{get{return kickType==KickType.PASS;}}
    public bool isDribble{get{return kickType==KickType.DRIBBLE;}}
    public bool isPassOrDribble{get{return isPass||isDribble;}}
    public bool isCornor{get{return kickType==KickType.CORNOR;}}
    public bool isFreeKick{get{return kickType==KickType.FREEKICK;}}
    public bool isSideLine{get{return kickType==KickType.SLIDELINE;}}
    public bool isPenalty{get{return kickType==KickType.PENALTY;}}
    /// <summary>
    /// Corners, free kicks and penalties are always static. Other kicks are static only when the
    /// ball is flagged not to move and does not come in (ballComeTime exactly 0).
    /// </summary>
    public bool isBallStatic
    {
        get
        {
            if(isPenalty||isFreeKick||isCornor)
                return true;
            if(ballNoDribble&&ballComeTime==0)
                return true;
            return false;
        }
    }
    public bool isNormal{get{return kickType==KickType.NORMAL;}}
    /// <summary>
    /// Priority is dribble, then pass, then corner, otherwise normal; (true, true, false) gives
    /// PASS.
    /// </summary>
    public static KickType getKickType(bool isCornor,bool isPass,bool isDribble)
    {
        if(isDribble)return KickType.DRIBBLE;
        if(isPass)
            return KickType.PASS;
        if(isCornor)return KickType.CORNOR;
        return KickType.NORMAL;
    }

    /// <summary>
    /// True only when the ball does not come in, at least one enemy exists, there is no wall, and
    /// the kick is not a penalty.
    /// </summary>
    public bool needDribble
    {
        get
        {
            if(ballComeTime!=0)
            {
                return false;
            }
            if(enemeys.Count==0||playerWallNum>0)
            {
                return false;
            }
            if(isPenalty)
            {
                return false;
            }
            return true;
        }
    }
}
