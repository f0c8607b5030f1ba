/*
 * Generates a random shooting setup on a 40×40 grid that covers part of the pitch. It chooses the
 * ball cell first, then teammate cells, then opponent cells, and finally copies their positions
 * into the supplied LevelData. Each later stage filters the full grid with rules measured against
 * earlier picks: friend rules read the ball cell, and opponent rules read both the ball and the
 * friends. Each pick is uniform random among the passing cells, via UnityEngine.Random. When a
 * stage finds no cell for a player it skips that player, so fewer friends or opponents than
 * requested can be placed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PlayerPosForShoot
{
    /// <summary>
    /// Grid column and row counts; the distance thresholds in the rules are derived from them, e.g.
    /// numH / 5 is 8 rows and numW / 2.5f is 16 cells at 40.
    /// </summary>
    public int numW = 40;
    public int numH = 40;
    private int _friendNum;
    private int _ballPosType;
    public List<PosGrid> grids = new List<PosGrid>();
    /// <summary>
    /// Normalised pitch bounds that initGrids spreads the cells over; each cell's pos lies inside
    /// them, at the cell centre.
    /// </summary>
    private float minX = -0.75f;
    private float maxX = 0.75f;
    private float minZ = 0.08f;
    private float maxZ = 0.8f;
    private int _difficulty = 1;
    private bool easyShot;

    /// <summary>
    /// Ball placement modes passed as ballPosType; BALL_DIS_GT also turns off friend and opponent
    /// placement.
    /// </summary>
    public const int BALL_DIS_RANDOM = 0;
    public const int BALL_DIS_NEAR = 1;
    public const int BALL_DIS_FAR = 2;
    public const int BALL_DIS_EASY = 3;
    public const int BALL_DIS_GT = 4;
    private bool isGT
    {
        get { return _ballPosType == BALL_DIS_GT; }
    }
    /// <summary>
    /// friendGrids and enemeyGrids grow in pick order, and later rules read them while the loops
    /// are still running.
    /// </summary>
    public List<PosGrid> friendGrids = new List<PosGrid>();

    public List<PosGrid> enemeyGrids = new List<PosGrid>();
    /// <summary>
    /// Set once by setBallPos and read by every friend and enemy rule.
    /// </summary>
    public PosGrid bGrid;


    /// <summary>
    /// The call order matters: grids must exist before the ball is chosen, the ball before friends,
    /// and friends before enemies, because each stage's filters read the earlier results.
    /// </summary>
    public PlayerPosForShoot(int friendNum, int enemeyNum, LevelData data, int ballPosType, int difficulty, bool easySHot = false)
    {
        _difficulty = difficulty;
        easyShot = easySHot;
        _ballPosType = ballPosType;
        _friendNum = friendNum;
        initGrids();
        setBallPos(data);
        setFriends(data,friendNum);
        setEnemeys(data, enemeyNum);

        assignData( data);
    }

    /// <summary>
    /// Overwrites data.ballPos but appends to data.friends and data.enemeys rather than replacing
    /// them.
    /// </summary>
    private void assignData(LevelData data)
    {
        data.ballPos = bGrid.pos;
        friendGrids.ForEach((PosGrid p) =>
        {
            data.friends.Add(p.pos); }
        );
        enemeyGrids.ForEach((PosGrid p) => { data.enemeys.Add(p.pos); });

    }

    //get friends
    private void setFriends(LevelData data , int friendNum)
    {
        if (isGT)
        {
            return;
        }
        // FindAll runs immediately, so the captured i is the current friend index; i == 0 triggers
        // the first-friend rule in isFriendFarToBall.
        for (int i = 0; i < friendNum; i++)
        {

            // The spacing rule against friends already picked also keeps two friends off the same
            // cell.
            List<PosGrid> goodPos = grids.FindAll(p => { return isFriendFarToDoor(p) && isFriendFarToBall(p, i) && isFrendFarToOtherPlayers(p); });

            if (goodPos.Count > 0)
            {
                friendGrids.Add(goodPos[UnityEngine.Random.Range(0, goodPos.Count)]);
            }
            else
            {
                UnityEngine.Debug.LogWarning("no friend pos");
            }

        }
    }

    /// <summary>
    /// Accepts only cells with pos.z in (0.2, 0.55] and |pos.x| ≤ 0.7, in normalised pitch units.
    /// </summary>
    private bool isFriendFarToDoor(PosGrid grid)
    {
        if (grid.pos.z > 0.55f)
        {
            return false;
        }
        if (Mathf.Abs(grid.pos.x) > 0.7f)
        {
            return false;
        }
        if (grid.pos.z <= 0.2f)
        {
            return false;
        }
        return true;
    }

    private bool isFriendFarToBall(PosGrid grid, int dex)
    {
        // With several friends requested, the first one picked may not sit on a row ahead of the
        // ball (higher z).
        if (_friendNum > 1 && friendGrids.Count == 0 && grid.z - bGrid.z > 0)
        {
            return false;
        }
        // When the ball sits beyond pos.z 0.5, the first friend must stay at pos.z 0.35 or below.
        if (_friendNum >= 1 && dex == 0 && bGrid.pos.z > 0.5f && grid.pos.z > 0.35f)
        {
            return false;
        }
        // numH / 5 is integer division, 8 at 40 rows, so a cell 8 or more rows ahead of the ball
        // fails.
        if (grid.z - bGrid.z >= numH / 5)
        {
            return false;
        }


        // Distance is in cell units; at numW 40 the friend must be at least 16 cells from the
        // ball.
        return getDis(grid, bGrid) >= numW / 2.5f;
    }
    /// <summary>
    /// Needs numW / 2 = 20 cells of separation from every friend already placed; the first friend
    /// always passes.
    /// </summary>
    private bool isFrendFarToOtherPlayers(PosGrid grid)
    {
        for (int i = 0; i < friendGrids.Count; i++)
        {
            if (getDis(grid, friendGrids[i]) < numW / 2)
                return false;
        }
        return true;
    }

    //get enemeys
    private void setEnemeys(LevelData data, int enemeyNum)
    {
        if (isGT)
        {
            return;
        }
        // Each flag lets its placement strategy run at most once across the loop, so successive
        // enemies fall through to different rules.
        bool blockEmeyOneFlag = false;
        bool assistFriendFlag = false;
        bool nearBallFlag = false;
        bool blockPassFlag = false;
        bool avoidBehindFlag = false;
        for (int i = 0; i < enemeyNum; i++)
        {

            // Base spacing filter applied before any strategy; see isEnemeyFarToOtherPlayers.
            List<PosGrid> tempGoodGrids = grids.FindAll(p => { return isEnemeyFarToOtherPlayers(p); });
            List<PosGrid> goodPos = new List<PosGrid>();
            // Easy-shot mode bypasses all the strategies below and uses its own selection.
            if (easyShot)
            {
                setEnemeyForEasy(goodPos, tempGoodGrids);
                continue;
            }
            
            // First strategy when friends exist: the enemy may be no further up the pitch than the
            // rearmost friend.
            if (!assistFriendFlag && friendGrids.Count > 0)
            {
                assistFriendFlag = true;

                goodPos = tempGoodGrids.FindAll(p => { return isAvoidOffside(p) && isEnemeyFarToBall(p); });
            }
            else if (!nearBallFlag && enemeyGrids.Count == 0)
            {
                // Without friends, the first enemy is aimed close to the ball.
                nearBallFlag = true;
                goodPos = tempGoodGrids.FindAll(p => { return isNearBall(p) && isEnemeyFarToBall(p); });
            }
            else if (!easyShot && !blockEmeyOneFlag && (enemeyNum > friendGrids.Count + 1 || enemeyGrids.Count <= 1 && UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f))
            {
                // Taken when enemies outnumber friends by more than one, or on a 30% roll while at
                // most one enemy is placed; the cell must be 4–9 rows behind the ball and within 3
                // columns.
                blockEmeyOneFlag = true;
                goodPos = tempGoodGrids.FindAll(p => { return isBlockEnemey(p); });
            }

            else if (!blockPassFlag && enemeyNum > friendGrids.Count + 2 && friendGrids.Count > 0)
            {
                // Taken when enemies exceed friends by more than two: the enemy goes near the
                // midpoint of a friend–ball line.
                blockPassFlag = true;
                goodPos = tempGoodGrids.FindAll(p => { return isBlockPass(p) && isEnemeyFarToBall(p); });
            }
            else if (!avoidBehindFlag && friendGrids.Count >= enemeyNum)
            {
                // Taken when friends are at least as many as enemies: the enemy may not be ahead
                // of the most advanced friend.
                avoidBehindFlag = true;
                goodPos = tempGoodGrids.FindAll(p => { return isAvoidbehind(p) && isEnemeyFarToBall(p); });
            }

            // Fallback when the strategy gave nothing or no strategy applied: any spaced cell that
            // is far enough from the ball.
            if (goodPos.Count == 0)
            {
                goodPos = tempGoodGrids.FindAll(p => { return isEnemeyFarToBall(p); });
            }
            // If even the fallback is empty, this enemy is not placed.
            if (goodPos.Count > 0)
            {
                enemeyGrids.Add(goodPos[UnityEngine.Random.Range(0, goodPos.Count)]);
            }
        }
    }
    /// <summary>
    /// Prefers isEasyEnemeyPos cells, otherwise any cell far from the ball, and adds the pick
    /// straight to enemeyGrids.
    /// </summary>
    void setEnemeyForEasy(List<PosGrid> enableGrids, List<PosGrid> goodGrids)
    {

        enableGrids = goodGrids.FindAll(p => { return isEasyEnemeyPos(p); });
        if (enableGrids.Count == 0)
        {
            enableGrids = goodGrids.FindAll(p => { return isEnemeyFarToBall(p); });
        }
        if (enableGrids.Count > 0)
        {
            enemeyGrids.Add(enableGrids[UnityEngine.Random.Range(0, enableGrids.Count)]);
        }
    }

    /// <summary>
    /// Rejects cells within 6 cells of the ball or more than 0.2 beyond it in pos.z; easy mode also
    /// rejects cells within 8 cells or fewer than 5 columns apart.
    /// </summary>
    private bool isEnemeyFarToBall(PosGrid grid)
    {
        if (easyShot)
        {
            if (getDis(bGrid, grid) <= 8 || ((grid.pos.z - bGrid.pos.z) > 0.2f || Mathf.Abs(bGrid.x - grid.x)<5))
            {
                return false;
            }
        }
        if (getDis(bGrid, grid) <= 6 || (grid.pos.z - bGrid.pos.z) > 0.2f)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A cell must be at most 10 rows ahead, at least 5 columns aside and under 25 cells away.
    /// After that, any cell further up the pitch than the ball passes, while one level with or
    /// behind it passes only if it is wider than the ball on the same side of centre.
    /// </summary>
    private bool isEasyEnemeyPos(PosGrid grid)
    {

        if (grid.z - bGrid.z > 10)
        {
            return false;
        }
        if (Mathf.Abs(bGrid.x - grid.x) < 5)
        {
            return false;
        }
        if (getDis(bGrid, grid) >= 25)
        {
            return false;
        }
        if (grid.pos.z > bGrid.pos.z)
        {
            return true;
        }

        if (bGrid.z - grid.z >= 0)
        {
            if (bGrid.pos.x > 0 && grid.pos.x > bGrid.pos.x)
            {
                return true;
            }
            if (bGrid.pos.x < 0 && grid.pos.x < bGrid.pos.x)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A cell must be more than 5 cells from the ball and more than 8 from each friend, yet within
    /// numH / 1.5f (about 26.7 cells) of the nearest of ball and friends.
    /// </summary>
    private bool isEnemeyFarToOtherPlayers(PosGrid grid)
    {
        float dist0 = getDis(grid, bGrid);
        if (dist0 <= 5)
        {
            return false;
        }
        float minDis = dist0;
        for (int i = 0; i < friendGrids.Count; i++)
        {
            float dis = getDis(friendGrids[i], grid);
            if (dis < minDis)
            {
                minDis = dis;
            }
            if (dis <= 8)
                return false;
        }
        if (minDis > numH / 1.5f)
        {
            return false;
        }
        // Against each enemy already placed, a cell must be more than 5 cells away, on a different
        // row, and not within 10 columns and 13 (numH / 3) rows at once; no two enemies may both
        // be on or ahead of the ball's row.
        for (int i = 0; i < enemeyGrids.Count; i++)
        {

            if (getDis(grid, enemeyGrids[i]) <= 5)
            {
                return false;
            }
            if (grid.z == enemeyGrids[i].z)
            {
                return false;
            }
            if (Mathf.Abs(grid.x - enemeyGrids[i].x) < 10 && Mathf.Abs(grid.z - enemeyGrids[i].z) < numH / 3)
            {
                return false;
            }
            if (enemeyGrids[i].z >= bGrid.z && grid.z >= bGrid.z)
            {
                return false;
            }
        }
        return true;
    }

    private bool isNearBall(PosGrid grid)
    {
        return getDis(grid, bGrid) <= 6;
    }

    private bool isBlockEnemey(PosGrid grid)
    {
        return bGrid.z - grid.z >= 4 && bGrid.z - grid.z <= 9 && !(Mathf.Abs(grid.x - bGrid.x) > 3);
    }
    private bool isBlockPass(PosGrid grid)
    {

        for (int i = 0; i < friendGrids.Count; i++)
        {
            // Midpoint of friend and ball in grid coordinates; e.g. friend (10,20) and ball
            // (20,10) give (15,15).
            Vector2 mid = (new Vector2(friendGrids[i].x, friendGrids[i].z) + new Vector2(bGrid.x, bGrid.z)) / 2;
            float dis = Vector2.Distance(mid, new Vector2(grid.x, grid.z));
            if (dis <= 2)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True when the cell's row is not ahead of the lowest friend row; the local minZ hides the
    /// field of the same name.
    /// </summary>
    private bool isAvoidOffside(PosGrid grid)
    {
        int minZ = int.MaxValue;
        friendGrids.ForEach(p => { if (p.z < minZ) { minZ = p.z; } });
        return grid.z <= minZ;
    }
    /// <summary>
    /// Same test against the highest friend row.
    /// </summary>
    private bool isAvoidbehind(PosGrid grid)
    {
        int maxZ = 0;
        friendGrids.ForEach(p => { if (p.z >= maxZ) { maxZ = p.z; } });
        return grid.z <= maxZ;
    }

    /// <summary>
    /// Euclidean distance in cell indices (x, z), not in normalised pos units.
    /// </summary>
    private float getDis(PosGrid p1, PosGrid p2)
    {
        return Vector2.Distance(new Vector2(p1.x, p1.z), new Vector2(p2.x, p2.z));
    }


    //get ball 
    private void setBallPos(LevelData data)
    {
        List<PosGrid> goodPos = new List<PosGrid>();
        // Common band for all non-GT modes: |pos.x| ≤ 0.7 and pos.z in (0.25, 0.7].
        List<PosGrid> potentialGoodPos = grids.FindAll(
                p =>
                {
                    return (Mathf.Abs(p.pos.x) <= 0.7f && p.pos.z > 0.25f && p.pos.z <= 0.7f);
                }
                    );

        // Cap for the far mode, 0.7 with friends and 0.6 without; this local hides the field maxZ.
        float maxZ = _friendNum > 0 ? 0.7f : 0.6f;
        if (_ballPosType == BALL_DIS_NEAR)
        {
            goodPos = potentialGoodPos.FindAll(p => { return p.pos.z <= 0.4f && Mathf.Abs(p.pos.x) <= 0.5f; });
        }
        else if (_ballPosType == BALL_DIS_FAR)
        {
            goodPos = potentialGoodPos.FindAll(p => { return p.pos.z >= 0.5f && p.pos.z <= maxZ; });
        }
        else if (_ballPosType == BALL_DIS_EASY)
        {
            goodPos = potentialGoodPos.FindAll(p => { return p.pos.z <= 0.32f && Mathf.Abs(p.pos.x) <= 0.35f; });
        }
        else if (_ballPosType == BALL_DIS_RANDOM)
        {
            // With friends, random mode allows any row from 0.28 up. Without friends, difficulty 3
            // or more allows 0.28–0.57 and lower difficulty 0.27–0.47.
            if (_friendNum > 0)
            {
                goodPos = potentialGoodPos.FindAll(p => { return p.pos.z >= 0.28f; });
            }
            else
            {
                if (_difficulty >= 3)
                {
                    goodPos = potentialGoodPos.FindAll(p => { return p.pos.z >= 0.28f && p.pos.z <= 0.57f; });
                }
                else
                {
                    goodPos = potentialGoodPos.FindAll(p => { return p.pos.z >= 0.27f && p.pos.z <= 0.47f; });
                }
            }

        }
        else if (_ballPosType == BALL_DIS_GT)
        {
            // GT ignores the common band. Row centres are 0.089 + 0.018·h, so only row 6 (0.197)
            // lies in [0.18, 0.21], and |pos.x| ≤ 0.3 keeps columns 12–27.
            goodPos = grids.FindAll(p => { return p.pos.z >= 0.18f && p.pos.z <= 0.21f && Mathf.Abs(p.pos.x) <= 0.3f; });
        }
        else
        {
            // Any other mode value uses the whole common band.
            goodPos = potentialGoodPos;
        }

        bGrid = goodPos[UnityEngine.Random.Range(0, goodPos.Count)];
    }


    /// <summary>
    /// Builds the cells row by row, so index = h * numW + w matches each cell's position in the
    /// list.
    /// </summary>
    private void initGrids()
    {
        for (int h = 0; h < numH; h++)
        {
            for (int w = 0; w < numW; w++)
            {
                PosGrid grid = new PosGrid();
                grid.x = w;
                grid.z = h;
                grid.index = h * numW + w;
                // Cell centre: lower bound plus h cell heights plus half a cell; a range of 0.72
                // over 40 rows gives 0.089 at h = 0 and 0.791 at h = 39.
                grid.pos.z = minZ + (maxZ - minZ) * h / numH + 0.5f * (maxZ - minZ) / numH;
                // Same for x over a width of 1.5 across 40 columns: w = 0 gives -0.73125 and w =
                // 39 gives 0.73125, so no centre is exactly 0.
                grid.pos.x = minX + (maxX - minX) * w / numW + 0.5f * (maxX - minX) / numW;
                grids.Add(grid);
            }
        }
    }

}
