/*
 * Builds one randomized LevelData for a league kick from a LevelDataCondition and keeps it in a
 * static slot until getLevelData reads it or reset clears it. generate branches on the kick type:
 * pass and dribble go to their own builders, and every other type shares one path that picks
 * camera, ball position, keeper distance, wind and ground, then hands the data to
 * PlayerPosForShoot or PlayerPosForCornor. The side camera rotates through a fixed cycle whose
 * position is static state kept across calls. Most values come from UnityEngine.Random, so two
 * calls with the same condition normally differ.
 */
using UnityEngine;
using System.Collections.Generic;

class LeagueLevelManager
{
    static LevelData _data;
    /// <summary>
    /// Camera cycle for the shared path: FORWARD, LEFT_SIDE, FORWARD, RIGHT_SIDE, so every other
    /// such level uses the forward view.
    /// </summary>
    static CamType[] camTypes=new CamType[]{CamType.FORWARD,CamType.LEFT_SIDE,CamType.FORWARD,CamType.RIGHT_SIDE};
    /// <summary>
    /// Position in camTypes for the next shared-path generate call; it wraps to 0 after the last
    /// entry and reset does not touch it.
    /// </summary>
    static int _lastCamTypeDex=0;
    /// <summary>
    /// RANDOM is one of four entries, each picked with equal chance.
    /// </summary>
    static ForwardCamType[] forwardCamTypes=new ForwardCamType[]{ForwardCamType.LEFT,ForwardCamType.MIDDLE,ForwardCamType.RIGHT,ForwardCamType.RANDOM};

    public static void reset()
    {
         _data = null;
    }

    /// <summary>
    /// Stores the result in _data instead of returning it; callers read it later through
    /// getLevelData.
    /// </summary>
    public static void generate(LevelDataCondition C)
    {
        var isCornor=C.kickType==KickType.CORNOR;
        var isPass=C.kickType==KickType.PASS;
        var isDribble=C.kickType==KickType.DRIBBLE;
        var isPenalty=C.kickType==KickType.PENALTY;
        var isFreeKick=C.kickType==KickType.FREEKICK;
        var IsSideLine=C.kickType==KickType.SLIDELINE;
        var isNormal=C.kickType==KickType.NORMAL;

        var isGT=C.isGT;
        // Pass and dribble return before the camera cycle is read, so they leave _lastCamTypeDex
        // unchanged.
        if(isPass)
        {
            generateDataForPass();
            return;
        }
        if(isDribble)
        {
            generateDataForDribble();
            return;
        }
        var vo=new LevelData();
        vo.isGT=isGT;
        vo.kickType=C.kickType;
        vo.camType=camTypes[_lastCamTypeDex];
        _lastCamTypeDex++;
        if(_lastCamTypeDex>=camTypes.Length)
        {
            _lastCamTypeDex=0;
        }
        vo.forwardCamType=forwardCamTypes[Random.Range(0,forwardCamTypes.Length)];
        // GT forces the middle forward camera, but the cycle index has already advanced.
        if(isGT)
        {
            vo.forwardCamType=ForwardCamType.MIDDLE;
            vo.camType=CamType.FORWARD;
        }
        vo.haveKeeper=true;
        var maxZPos=0.8f;
        var maxXPos=0.6f;
        // Half the time, and always for easy shots, the ball is placed closer and more central: x
        // within ±0.5 and z up to 0.45 instead of ±0.6 and 0.8.
        if(Random.Range(0f,1f)<0.5f||C.isEasyShoot)
        {
            maxZPos=0.45f;
            maxXPos=0.5f;
        }
        vo.ballPos=new Vector3(Random.Range(-maxXPos,maxXPos),0,Random.Range(0.31f,maxZPos));
        if(isNormal)
        {
            
            // Keeper distance is 1.25 plus 2.5 times a random factor of up to 2 or up to 1; a
            // factor of 0.6 gives 2.75.
            if(Random.Range(0f,1f)<0.5f)
            {
                vo.keeperDis=1.25f+2.5f*Random.Range(0,2f);
            }
            else
            {
                vo.keeperDis=1.25f+2.5f*Random.Range(0,1f);
            }
            if(isGT)
            {
                // GT overrides the above: 2.5 times 0.5 to 1.25 gives a distance from 1.25 to
                // 3.125.
                vo.keeperDis=2.5f*Random.Range(0.5f,1.25f);
            }
        }
        // Ground IDs cycle 1 to 4 with the league round; round 6 gives 1 + 6 % 4 = 3.
        vo.groundID=1+CookieForLeague.currentLeagueData.round%4;
        // Wind is drawn for 45% of shared-path levels, and setWind can still zero it by
        // difficulty.
        if(Random.Range(0f,1f)<0.45f)
        {
            setWind(vo);
        }
        // Penalties always use the middle forward camera, overriding both the cycle and the random
        // forward type.
        if(isPenalty)
        {
            vo.camType=CamType.FORWARD;
            vo.forwardCamType=ForwardCamType.MIDDLE;
        }
        if(isFreeKick)
        {
            // The upper z bound is always 0.45 here, because maxZPos is either 0.45 or 0.8.
            vo.ballPos=new Vector3(Random.Range(-0.5f,0.5f),0,Random.Range(0.3f,Mathf.Min(maxZPos,0.45f)));
            // Early rounds of the first season (round 12 or below) get a narrower, nearer free
            // kick spot.
            if(CookieForLeague.currentLeagueData.season==1&&CookieForLeague.currentLeagueData.round<=12)
            {
                vo.ballPos=new Vector3(Random.Range(-0.35f,0.35f),0,Random.Range(0.28f,0.35f));
            }
            // The integer Random.Range excludes its maximum, so this yields 6.
            vo.playerWallNum=Random.Range(6,7);
            // Free kick keeper distance falls between 1.25 and 2.5.
            vo.keeperDis=1.25f+2.5f*Random.Range(0,0.5f);
        }
        {
            // Free kicks and penalties always get ballComeTime 0; other kicks get 1 half of the
            // time.
            if(Random.Range(0f,1f)<0.5f&&isFreeKick==false&&isPenalty==false)
            {
                vo.ballComeTime=1;
            }
            else
            {
                vo.ballComeTime=0;
            }
            if(isNormal)
            {
                // In 10% of normal, non-easy, non-GT shots the layout uses enemy type 2, a distant
                // keeper (2.5 + 2.5 × 2..4.5, so 7.5 to 13.75) and zero or one goal-line defender.
                if(Random.Range(0f,1f)<=0.1f&&C.isEasyShoot==false&&isGT==false)
                {
                    new PlayerPosForShoot(Random.Range(0,2),Random.Range(2,4),
                        vo,2,DifficultyUtil.LeagueDifficulty,false);
                    vo.keeperDis=2.5f+2.5f*Random.Range(2,4.5f);
                    setDoorLineEnemey(Random.Range(0,2),vo);
                }
                else
                {
                    int friendNum=Random.Range(0,2);
                    // The extra-teammate shoes buff gives two friends once per match session;
                    // setting the flag stops it applying to later shots.
                    if(MatchSession.instance.moreTeammateBuffWorked==false&&ShoesBuff.extraTeammate)
                    {
                        friendNum=2;
                        MatchSession.instance.moreTeammateBuffWorked=true;
                    }
                    else
                    {
                        // Otherwise a 10% chance gives two friends, but the difficulty check can
                        // still force zero.
                        if(Random.Range(0f,1f)<=0.1f)
                        {
                            friendNum=2;
                        }
                        if(DifficultyUtil.noFriendForShoot())
                        {
                            friendNum=0;
                        }
                    }
                    // With no friends the defender count is capped at a random 3 or 4.
                    int EmNum=DifficultyUtil.getShootDefenderNum();
                    if(friendNum==0)
                    {
                        EmNum=Mathf.Min(Random.Range(3,5),EmNum);
                    }
                    // Enemy type defaults to 0, becomes 3 for easy shots or 1 when alone, and GT
                    // replaces any of these with 4.
                    int enemeyType=0;
                    if(C.isEasyShoot)
                    {
                        enemeyType=3;
                    }
                    else if(friendNum==0)
                    {
                        enemeyType=1;
                    }
                    if(isGT)
                    {
                        enemeyType=4;
                    }
                    // The enemy count passed is never below friendNum.
                    new PlayerPosForShoot(friendNum,Mathf.Max(friendNum,EmNum),
                                          vo,enemeyType,DifficultyUtil.LeagueDifficulty,C.isEasyShoot);
                }
            }
            // Corners use the pass friend count, while side-line kicks always get one friend.
            if(isCornor||IsSideLine)
            {
                int enemeyNum=DifficultyUtil.getCornorEnemeyNum();
                int fnum=DifficultyUtil.getPassFriendNum();
                new PlayerPosForCornor(vo,isCornor?fnum:1,enemeyNum,isCornor,0,DifficultyUtil.getCornorDifficulty());
            }
            if(vo.kickType==KickType.CORNOR)
            {
                vo.bullEye=true;
            }
        }
        _data=vo;
    }

    /// <summary>
    /// Dribble levels have no keeper and no wind, and pick one of three cameras at random instead
    /// of using the cycle. Defender slots are added as zero vectors, whose count comes from the
    /// difficulty, and the ball is placed far out at z 0.7 to 0.8.
    /// </summary>
    static void generateDataForDribble()
    {
        var vo=new LevelData();
        // This local list hides the static camTypes cycle inside this method.
        var camTypes = new List<CamType>{CamType.FORWARD,CamType.LEFT_SIDE,CamType.RIGHT_SIDE};
        vo.camType=camTypes[Random.Range(0,camTypes.Count)];
        vo.forwardCamType=forwardCamTypes[Random.Range(0,forwardCamTypes.Length)];

        vo.haveKeeper=false;
        vo.kickType=KickType.DRIBBLE;
        vo.groundID=1+CookieForLeague.currentLeagueData.round%4;
        vo.bullEye=false;
        {
            int num=DifficultyUtil.getDribbleDefenderNum();
            for(var i=0;i<num;i++)
            {
                vo.enemeys.Add(Vector3.zero);
            }
            vo.ballPos=new Vector3(Random.Range(-0.5f,0.5f),0,Random.Range(0.7f,0.8f));
        }
        _data=vo;
    }

    /// <summary>
    /// Pass levels have no keeper, a random camera, and always call setWind, unlike the 45% chance
    /// on the shared path. Player placement goes to PlayerPosForPass.
    /// </summary>
    static void generateDataForPass()
    {
        var vo=new LevelData();

        var camTypes = new List<CamType>{CamType.FORWARD,CamType.LEFT_SIDE,CamType.RIGHT_SIDE};
        vo.camType=camTypes[Random.Range(0,camTypes.Count)];
        vo.forwardCamType=forwardCamTypes[Random.Range(0,forwardCamTypes.Length)];

        vo.haveKeeper=false;
        vo.kickType=KickType.PASS;
        vo.groundID=1+CookieForLeague.currentLeagueData.round%4;
        vo.bullEye=false;
        setWind(vo);
        vo.ballNoDribble=false;
        vo.ballComeTime=1;
        // When the difficulty keeps the ball still, ballNoDribble is true and ballComeTime is 0,
        // which makes LevelData.isBallStatic true.
        if(DifficultyUtil.ballDontMoveInPass())
        {
            vo.ballNoDribble=true;
            vo.ballComeTime=0;
        }
        {
            int pNum=DifficultyUtil.getPassFriendNum();
            new PlayerPosForPass(pNum,DifficultyUtil.getPassDefenderNum(),vo,DifficultyUtil.getPassDifficulty());
        }
            _data=vo;
    }

    /// <summary>
    /// Places num defenders just in front of the goal line (z 0.02 to 0.15), alternating between
    /// the left and right outer strips of width maxW. Within a strip, x is one of six evenly spaced
    /// slots drawn without replacement. For example, slot 2 on the left gives -0.4015 + 0.2007 ×
    /// 2/5 ≈ -0.321. The slot pool is shared by both sides, and no defender is added once enemeys
    /// holds 5.
    /// </summary>
    static void setDoorLineEnemey(int num,LevelData data)
    {
        var total=6;
        var ls=new List<int>(); 
        for(var i=0;i<total;i++)
        {
            ls.Add(i);
        }
        var startType=0;
        // startType decides whether the first defender goes to the right strip (i % 2 ==
        // startType) or the left.
        if(Random.Range(0f,1f)>=0.50f)
        {
            startType=1;
        }
        for(var i=0;i<num;i++)
        {
            var butPos=Vector3.zero;
            var maxW=0.4014706f;
            var ss=-maxW;
            var tt=-maxW/2;
            if(i%2==startType)
            {
                ss=maxW/2;
                tt=maxW;
            }
            var random=Random.Range(0,ls.Count);
            var endWidth=ss+(tt-ss)*ls[random]*1.0f/(total-1);
            ls.RemoveAt(random);
            butPos.x=endWidth;
            butPos.z=Random.Range(0.02f,0.15f);
            if(data.enemeys.Count<5)
            {
                data.enemeys.Add(butPos);
            }
        }
    }
    /// <summary>
    /// Wind strength is 0 to 1, and windVel points in a random horizontal direction with magnitude
    /// 0.2 + 0.8 × wind; wind 0.5 gives 0.6. If the difficulty disables wind, both are zeroed after
    /// being drawn.
    /// </summary>
    static void setWind(LevelData vo)
    {
        vo.wind=Random.Range(0,1f);
        vo.windVel=new Vector3(Random.Range(-1,1f),0,Random.Range(-1,1f)).normalized*(0.2f+vo.wind*0.8f);
        if(DifficultyUtil.useWind()==false)
        {
            vo.wind=0;
            vo.windVel=Vector3.zero;
        }
    }

    /// <summary>
    /// Returns the last generated level, or null before the first generate or after reset.
    /// </summary>
    public static LevelData getLevelData()
    {
        return _data;
    }
}
