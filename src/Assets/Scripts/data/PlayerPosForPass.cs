/*
 * Builds a randomised passing layout from a grid of cells over the pitch. It places the ball cell
 * first, puts friends behind it within a difficulty-dependent depth band, and then places enemies
 * to crowd the ball or block the pass lane from the farthest friend. Enemy checks read friendGrids
 * and the already placed enemyGrids, so the constructor order matters. Random choices go through
 * one seeded _randomor, except the pass-lane scale in isBlockPass, which is drawn from
 * UnityEngine's Random. The ball cell's position overwrites data.ballPos, and the player positions
 * are appended to the LevelData lists.
 */
using UnityEngine;
using System.Collections.Generic;
using BraveRia;

public class PlayerPosForPass
{
	/// <summary>
	/// Set by setBallPos to 0.65 minus the chosen ball depth; getZoneForFriends shifts its band
	/// down by it so friends keep the same gap to the ball.
	/// </summary>
	float offsetZ = 0;
	float minX = -0.85f;
	float maxX = 0.85f;
	float minZ = 0.15f;
    float maxZ = 0.8f;
    public int numW = 20;
    public int numH = 22;
    public List<PosGrid> grids = new List<PosGrid>();
	public List<PosGrid> friendGrids = new List<PosGrid>();
	public List<PosGrid> enemeyGrids = new List<PosGrid>();
	public PosGrid bGrid;
	Randomor _randomor;
	int _difficulty;
	public PlayerPosForPass(int friendNum,int enemeyNum, LevelData data,int difficulty){
		_randomor = new Randomor (Randomor.randomSeed);
		_difficulty = difficulty;
		initGrids();
        setBallPos(data);
        setFriends(data, friendNum);
        setEnemeys (data, enemeyNum);
        assignData(data);
    }

	void assignData(LevelData data){
		// The ball snaps to the centre of its chosen cell.
		data.ballPos = bGrid.pos;
		friendGrids.ForEach (p=>data.friends.Add(p.pos));
		enemeyGrids.ForEach (p=>data.enemeys.Add(p.pos));
	}

	protected virtual void setFriends(LevelData data, int friendNum){

		for (int i = 0; i < friendNum; i++) {
			List<PosGrid> posGrids = grids.FindAll(p => isFriendInZone(p) && isFriendFarToBallSimple(p) 
				&& isFrendFarToOtherPlayers(p)&&isFriendXNotTooBig(p, friendNum));
			// If the full filter leaves nothing, only the ball-distance rule is kept, so spacing
			// and zone can be broken.
			if (posGrids.Count == 0) {
				posGrids = grids.FindAll(p =>isFriendFarToBallSimple(p));
			}
			if (posGrids.Count > 0) {
				friendGrids.Add(posGrids[_randomor.Range(0, posGrids.Count)]);
			}
		}
		// Descending distance, so friendGrids[0] is the friend farthest from the ball;
		// isStandNearBall and isBlockPass use it as the pass receiver.
		friendGrids.Sort ((p1, p2) => {
			float dis1 = getDis(p1, bGrid);
			float dis2 = getDis(p2, bGrid);
			if(dis1 > dis2)
				return -1;
			if(dis1 < dis2)
				return 1;
			return 0;
		});
	}

	bool isFriendXNotTooBig(PosGrid grid, int friendNum){
		if (friendNum == 1) {
			return Mathf.Abs(grid.pos.x) <= 0.6f;
		}
		return true;
	}
    //离球必须靠后，并且距离在一定范围内
    bool isFriendFarToBallSimple(PosGrid grid)
	{
		// No friend may sit in a row past the ball. While no friend is placed, the first one must
		// also be on the opposite x side of the ball.
		if (grid.z > bGrid.z)
			return false;
		if (friendGrids.Count == 0) {
			if (bGrid.pos.x > 0 && grid.pos.x > 0) {
				return false;
			}
			if (bGrid.pos.x < 0 && grid.pos.x < 0) {
				return false;
			}
		}
		// Allowed range is 6.6 to 19.8 cells for numH = 22.
		float maxDis = numH * 0.9f;
		float minDis = numH * 0.3f;
		float dis = getDis (grid, bGrid);
        return dis <= maxDis && dis >= minDis;
    }


	bool isFrendFarToOtherPlayers(PosGrid grid)
	{
		for (int i = 0; i < friendGrids.Count; i++) {
			float dis = getDis (grid, friendGrids[i]);
			if(dis <= 8)
				return false;
		}
		return true;
	}

	bool isFriendInZone(PosGrid grid){
		float maxZ = 0, minZ = 0;
		getZoneForFriends (this._difficulty, out maxZ, out minZ);
		return grid.pos.z >= minZ && grid.pos.z <= maxZ;
	}

    PosGrid lerp(PosGrid p1, PosGrid p2, float value)
    {
        float x = Mathf.Lerp(p1.x * 1f, p2.x * 1f, value);
        float z = Mathf.Lerp(p1.z * 1f, p2.z * 1f, value);
        // Rounds to the nearest cell and uses the same row-major index as initGrids. Example:
        // (4,5) to (12,17) at 0.5 gives (8,11), index 11 * 20 + 8 = 228.
        int index = Mathf.RoundToInt(z) * numW + Mathf.RoundToInt(x);
        if(index >= 0 && index < grids.Count)
            return grids[index];
        else
        {
            // When the index falls outside the grid, it returns a random enemy-eligible cell
            // instead.
            List<PosGrid> posGrids = grids.FindAll(p => isEnemeyFarToBall(p) && isEnemeyFarToOtherPlayers(p));
            return posGrids[_randomor.Range(0, posGrids.Count)];
        }
    }

	void setEnemeys (LevelData data, int enemeyNum)
	{
		bool hasNearBallEnemey = false;
		bool hasBlockPassEnemey = false;
		bool hasSecondBlockPassEnemey = false;
		bool hasSideEnemey = false;

		for (int i = 0; i < enemeyNum; i++) {
			List<PosGrid> bGrids = new List<PosGrid>();
			List<PosGrid> posGrids = grids.FindAll (p => isEnemeyFarToBall (p) && isEnemeyFarToOtherPlayers (p));

			// The roles are filled in order: near the ball, two pass blockers (each gets a fresh
			// random scale), then a side player. Later enemies, or an empty role, use all base
			// candidates.
			if(!hasNearBallEnemey){
				hasNearBallEnemey = true;
				bGrids = posGrids.FindAll(p => isStandNearBall(p));
			}else if(!hasBlockPassEnemey){
				hasBlockPassEnemey = true;
				bGrids = posGrids.FindAll(p => isBlockPass(p));
			}else if(!hasSecondBlockPassEnemey){
				hasSecondBlockPassEnemey = true;
				bGrids = posGrids.FindAll(p => isBlockPass(p));
			}else if(!hasSideEnemey){
				hasSideEnemey = true;
				bGrids = posGrids.FindAll(p => isStandLeftOrRight(p));
			}

			if (bGrids.Count == 0)
				bGrids = posGrids;
			if (bGrids.Count > 0) {
				enemeyGrids.Add (bGrids [_randomor.Range (0, bGrids.Count)]);
			}
		}
	}

	//离球至少5格
	bool isEnemeyFarToBall(PosGrid grid){
		if (grid.z >= bGrid.z+3)
			return false;
        float dis = getDis(grid, bGrid);
        return dis >= 5;
    }

    //不能被朋友挡住了，或者在背后
    bool isStandNearBall(PosGrid grid){
        PosGrid fgrid = friendGrids [0];
		Vector3 friend = new Vector3 (fgrid.x, 0, fgrid.z);
		Vector3 ball = new Vector3 (bGrid.x, 0, bGrid.z);
		Vector3 gridP = new Vector3 (grid.x, 0, grid.z);
		// The angle at the ball between the receiver and the cell must be at most 80 degrees, and
		// at least 20 on difficulty 1, within 6 cells of the ball.
		float angle = Vector3.Angle (friend - ball, gridP - ball);
		float minAngle = 0;
		if (_difficulty == 1) {
			minAngle = 20;
		}
		return angle >= minAngle && angle <= 80 && getDis(grid, bGrid) <= 6;
	}

	bool isBlockPass(PosGrid grid){
		PosGrid fgrid = friendGrids [0];
		float scale = 0.5f;
		if(_difficulty == 1){
			scale = Random.Range(0.6f,0.5f);
		}
		if(_difficulty == 2){
			scale = Random.Range(0.5f,0.4f);
		}
		if(_difficulty == 3){
			scale = Random.Range(0.4f,0.3f);
		}
		PosGrid point = lerp (fgrid, bGrid, scale);
		// A cell counts if it is within 4 cells of a point part way from the receiver toward the
		// ball, and in a row ahead of the receiver.
		return getDis (grid, point) <= 4 && grid.z > fgrid.z;
	}

	//站在球的左右两边
	bool isStandLeftOrRight(PosGrid grid){
		bool isLeft = false;
		bool isRight = false;
		// A side with no enemy yet is filled first, left before right; when both sides are taken,
		// the cell must be on the opposite x half from the first enemy.
		isLeft = enemeyGrids.Find (p => p.x < bGrid.x) == null;
		isRight = enemeyGrids.Find (p => p.x > bGrid.x) == null;
		if (isLeft) {
			return grid.x < bGrid.x;
		}
		if (isRight) {
			return grid.x > bGrid.x;
		}
		if (enemeyGrids [0].pos.x <= 0) {
			return grid.pos.x > 0;
		} else {
			return grid.pos.x <= 0;
		}
	}

	bool isEnemeyFarToOtherPlayers (PosGrid grid)
	{
		float ballDis = getDis(grid, bGrid);
		int enemeyDis = 4;
		if (_difficulty == 1) {
			enemeyDis = 5;
		}
		if (_difficulty == 2) {
			enemeyDis = 4;
		}
		if (_difficulty == 3) {
			enemeyDis = 4;
		}
		
		for (int i = 0; i < friendGrids.Count; i++) {
			float dis = getDis (grid, friendGrids [i]);
			// ballDis ends as the smallest distance to the ball or any friend; the cell must stay
			// within numW/3 ≈ 6.7 cells of one of them.
			if(dis < ballDis)
				ballDis = dis;
			if (dis <= enemeyDis) {
				return false;
			}
		}
		if(ballDis > numW/3f)
			return false;
		for (int i = 0; i < enemeyGrids.Count; i++) {
			if (getDis (grid, enemeyGrids [i]) <= 3) {
				return false;
			}
		}
		return true;
	}

	void getZoneForFriends(int diff, out float maxZ, out float minZ){
		if (diff == 1) {
			maxZ = 0.50f;
			minZ = 0.42f;
		} else if (diff == 2) {
			maxZ = 0.45f;
			minZ = 0.32f;
		} else if (diff == 3) {
			maxZ = 0.34f;
			minZ = 0.20f;
		} else {
			// Any difficulty outside 1 to 3 gets the wide 0.30 to 0.60 band.
			maxZ = 0.6f;
			minZ = 0.30f;
		}
		maxZ = maxZ - offsetZ;
		minZ = minZ - offsetZ;
	}

	void setBallPos (LevelData data)
	{
		float _ballZ = 0.65f;
		if (_difficulty == 1) {
			_ballZ = 0.6f;
		}
		if (_difficulty == 2) {
			_ballZ = 0.6f;
		}
		if (_difficulty == 3) {
			_ballZ = 0.65f;
		}
		offsetZ = 0.65f - _ballZ;

        List<PosGrid> posGrids = new List<PosGrid>();
            // The ball row lies in a 0.15 deep band starting at _ballZ, away from the side edges.
            posGrids = grids.FindAll(p => p.pos.z >= _ballZ && p.pos.z <= (_ballZ+0.15f) && Mathf.Abs(p.pos.x) <= 0.6f);
        bGrid = posGrids [_randomor.Range (0, posGrids.Count)];
	}

	void initGrids ()
	{
		for (int i = 0; i < numH; i++) {
			for (int j = 0; j < numW; j++) {
				PosGrid p = new PosGrid ();
				p.x = j;
				p.z = i;
				p.index = i * numW + j;
				p.pos.z = minZ + (maxZ - minZ) * i / numH + 0.5f * (maxZ - minZ) / numH;
				p.pos.x = minX + (maxX - minX) * j / numW + 0.5f * (maxX - minX) / numW;
				grids.Add (p);
			}
		}
	}


	float getDis (PosGrid p1, PosGrid p2)
	{
		return Vector2.Distance (new Vector2 (p1.x, p1.z), new Vector2(p2.x, p2.z));
	}

}

/// <summary>
/// A grid cell: x is the column and z the row, index is row * numW + column, and pos is the
/// world-space centre with y left at 0.
/// </summary>
public class PosGrid{
	public Vector3 pos = new Vector3 ();
	public int index;
	public int x, z;
}
