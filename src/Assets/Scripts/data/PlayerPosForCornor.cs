/*
 * Builds a randomised corner or wide free-kick layout by laying a grid of cells over the pitch,
 * placing the ball on one side and then picking friend and enemy cells by filtering that grid. The
 * constructor fixes the call order: the grid must exist before any lookup, the camera side must be
 * chosen before the ball is placed, and friends must be placed before enemies because every enemy
 * rule measures against friendGrids. Each player is drawn at random from the cells that pass its
 * filters. If no cell passes, that player is skipped, so fewer players than requested can come
 * out. The chosen cell positions are appended to the LevelData lists at the end.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPosForCornor {
	float minX = -0.85f;
	float maxX = 0.85f;
	float minZ = 0.12f;
	float maxZ = 0.88f;
	public int numW = 18;
	public int numH = 20;
	public List<PosGrid> grids = new List<PosGrid> ();
	public List<PosGrid> friendGrids = new List<PosGrid> ();
	public List<PosGrid> enemeyGrids = new List<PosGrid> ();
	public PosGrid bGrid;
	int enemeyNum = 0;
	int friendNum =0;
	bool isCornor;
	int cornorCamIndex;

    LevelData _levelData;

	private int _difficulty = 1;

    public static int CORNOR_LEFT = 1;
    public static int CORNOR_RIGHT = 2;
    /// <summary>
    /// Left and right match the cornorCamIndex values 1 and 2 that setLevelData turns into a fixed
    /// camera side; any other index leaves the side random.
    /// </summary>
    public static int CORNOR_RANDOM;

    public PlayerPosForCornor (LevelData data, int fNum, int eNum, bool isCornor, int cornorCamIndex = 0, int difficulty = 1)
	{
		this.enemeyNum = eNum;
		this.friendNum = fNum;
		this.isCornor = isCornor;
		this.cornorCamIndex = cornorCamIndex;
		_levelData = data;
		_difficulty = difficulty;
		initGrids ();
		setLevelData (data);
		setBallPos (data);
        // friendNum is passed in but also stored in the field, which isFriendFarToBall reads to
        // pick its limits.
        setFriends(data, friendNum);
		setEnemeys (data, enemeyNum);
		assignData (data);
	}



	void setFriends (LevelData data, int friendNum)
	{
        
		for (int i = 0; i < friendNum; i++) {
			List<PosGrid> posGrids = grids.FindAll (p => isFriendFarToDoor (p) && isFriendFarToBall (p) && isFrendFarToOtherPlayers (p));
			if (posGrids.Count > 0) {
				friendGrids.Add (posGrids [Random.Range (0, posGrids.Count)]);
			}
		}
		// Ascending distance to the ball cell, so friendGrids[0] is the friend nearest the ball,
		// the one isBlockPass measures from.
		friendGrids.Sort ((p1, p2) => {
			float dis1 = getDis(bGrid, p1);
			float dis2 = getDis(bGrid, p2);
			if(dis1 < dis2)
				return -1;
			if(dis1 > dis2)
				return 1;
			return 0;
		});
	}

	void setEnemeys (LevelData data, int enemeyNum)
	{
		bool hasFrontEnemey = false;
		bool hasForwardEnemey = false;
		bool hasPassBlockEnemey = false;
		bool hasBehindEnemey = false;

		// Each enemy fills the first unfilled role, in the order pass blocker, front, forward,
		// behind; the behind role needs more than one friend. Later enemies, or any enemy whose
		// role has no matching cell, fall back to every cell passing the base distance checks.
		for (int i = 0; i < enemeyNum; i++) {
			List<PosGrid> posGrids = grids.FindAll (p => {
				return isEnemeyFarToBall (p) && isEnemeyFarToOtherPlayers (p);
			});
			List<PosGrid> bGrids = new List<PosGrid>();

			if(!hasPassBlockEnemey){
				hasPassBlockEnemey = true;
				bGrids = posGrids.FindAll(p => isBlockPass(p));
			}else if(!hasFrontEnemey){
				bGrids = posGrids.FindAll(p => isFrontEnemey(p));
				hasFrontEnemey = true;
			}else if(!hasForwardEnemey){
				bGrids = posGrids.FindAll(p => isForwardEnemey(p));
				hasForwardEnemey = true;
			}else if(!hasBehindEnemey && friendGrids.Count >1){
				hasBehindEnemey = true;
				bGrids = posGrids.FindAll(p => isBehindEnemey(p));
			}


			if (bGrids.Count == 0)
				bGrids = posGrids;
			if (bGrids.Count > 0) {
				enemeyGrids.Add (bGrids [Random.Range (0, bGrids.Count)]);
			}
		}
	}

    //前排人不要太靠后
	bool isFrontEnemey(PosGrid grid){
		if (_levelData.camType == CamType.LEFT_CORNOR) {
			float maxX = 100000;
			for (int i = 0; i < friendGrids.Count; i++) {
				if(friendGrids[i].pos.x < maxX)
					maxX = friendGrids[i].pos.x;
			}
			// With a left corner camera this keeps cells left of every friend, between the friends
			// and the ball side; otherwise cells right of every friend.
			return grid.pos.x < maxX;
		} else {
			float maxX = -100000;
			for (int i = 0; i < friendGrids.Count; i++) {
				if(friendGrids[i].pos.x > maxX)
					maxX = friendGrids[i].pos.x;
			}
			return grid.pos.x > maxX;
		}
    
    }

    //不要比其他人更靠前
    bool isForwardEnemey(PosGrid grid){
		float maxZ = 10000;
		for (int i = 0; i < friendGrids.Count; i++) {
			if(friendGrids[i].pos.z < maxZ)
				maxZ = friendGrids[i].pos.z;
		}
		return grid.pos.z <= maxZ;
    }

	//靠前的偷渡者，都在同一条列上，并且要靠近自己一点
	bool isBlockPass(PosGrid grid){
		PosGrid p = friendGrids [0];
		int dis = 3;
		if(_difficulty == 1){
			dis = 3;
		}
		if(_difficulty == 2){
			dis = 2;
		}
		if(_difficulty == 3){
			dis = 1;
		}

		if (bGrid.pos.x > 0) {
			// The column must be exactly dis away from the nearest friend, away from the ball
			// side, and the row from 2 behind to 4 ahead of it. Example: difficulty 2, friend at
			// (10,8), ball on the right: column 12, rows 6 to 12.
			return grid.x > p.x && (grid.x - p.x) == dis && p.z - grid.z <= 2 && p.z - grid.z >= -4;
		} else {
			return grid.x < p.x && (grid.x - p.x) == -dis && p.z - grid.z <= 2 && p.z - grid.z >= -4;
		}


	}
	//落后的人性格存在的理由，不要和其他人在一起，要靠近门
	bool isBehindEnemey(PosGrid grid){
		if (_levelData.camType == CamType.LEFT_CORNOR) {
			float maxX = -100000;
			for (int i = 0; i < friendGrids.Count; i++) {
				if(friendGrids[i].pos.x > maxX)
					maxX = friendGrids[i].pos.x;
			}
			// The mirror of isFrontEnemey: cells at or beyond the friend farthest from the ball's
			// side.
			return grid.pos.x >= maxX;
		} else {
			float minX = 100000;
			for (int i = 0; i < friendGrids.Count; i++) {
				if(friendGrids[i].pos.x < minX)
					minX = friendGrids[i].pos.x;
			}
			return grid.pos.x <= minX;
		}
    }




	//离球至少5格
	bool isEnemeyFarToBall(PosGrid grid){
		if (bGrid.pos.x < 0)
			return getDis (bGrid, grid) >= 5 && grid.pos.x > _levelData.ballPos.x;
		return getDis (bGrid, grid) >= 5 && grid.pos.x < _levelData.ballPos.x;
	}

	//其他人距离在2格 距离在2*2格
	bool isEnemeyFarToOtherPlayers (PosGrid grid)
	{
		int disNum = 3;
		if (_difficulty == 1) {
			disNum = 3;
		}
		if (_difficulty == 2) {
			disNum = 2;
		}
		if (_difficulty == 3) {
			disNum = 1;
		}

		// Tracks the widest friend-to-cell distance; when it reaches numH/2.5 = 8 cells, the
		// friends are spread out and the enemy must then stay within 8 cells of the ball cell.
		float maxDis = 0;
		for (int i = 0; i < friendGrids.Count; i++) {
			float dis = getDis (grid, friendGrids [i]);
			if(dis > maxDis)
				maxDis = dis;
			if (dis <= disNum) {
				return false;
			}
			if (grid.x == friendGrids [i].x) {
				return false;
			}
		}
		//判断和门的距离
		if(maxDis >= numH/2.5f){//团队是否集中
			if(getDis(grid, bGrid) > numH/2.5f){
				return false;
			}
		}

		for (int i = 0; i < enemeyGrids.Count; i++) {
			if(Mathf.Abs(grid.z - enemeyGrids[i].z) <= 2)
				return false;
			if (getDis (grid, enemeyGrids [i]) <= 2 || grid.x == enemeyGrids [i].x) {
				return false;
			}
		}
		return true;
	}


	//离门有一定的距离，这样才不容易进球
	bool isFriendFarToDoor(PosGrid grid)
	{
		if (grid.pos.z < 0.2f || grid.pos.z > 0.8f)
			return false;
        return true;
	}

    //这里会关联到cam位置
	bool isFriendFarToBall(PosGrid grid){
		// Two or more friends: at least 0.5 from the ball in x and under 0.45 on the far side; one
		// friend: at least 0.6 and under 0.35. Example: ball x -0.7 with two friends gives x from
		// -0.2 up to 0.45.
		float number = friendNum > 1 ? 0.45f : 0.35f;
		float dis = friendNum >1 ? 0.5f : 0.6f;
        if (Mathf.Abs (grid.pos.x - _levelData.ballPos.x) < dis) {
            return false;
        }
        if (_levelData.camType == CamType.LEFT_CORNOR)
        {
            return grid.pos.x > _levelData.ballPos.x && grid.pos.x < number;
            
        }
        else
        {
            return grid.pos.x < _levelData.ballPos.x && grid.pos.x > -number;

        }
    }


	//朋友之间至少相距2*2格
	bool isFrendFarToOtherPlayers(PosGrid grid)
	{
		for (int i = 0; i < friendGrids.Count; i++) {
			// Rows closer than numH/8 = 2.5, grid distance under numW/4 = 4.5 or columns under 2
			// apart are rejected.
			if(Mathf.Abs(grid.z - friendGrids[i].z) < numH/8f || getDis(grid, friendGrids[i]) < numW/4f || Mathf.Abs(grid.x - friendGrids[i].x) < 2)
				return false;
		}
		return true;
	}

	void setLevelData (LevelData data)
	{
		data.camType = Random.Range (0f, 1f) < 0.5f ? CamType.LEFT_CORNOR : CamType.RIGHT_CORNOR;
		// Any index other than 1 or 2 keeps the coin-flip side.
		if(cornorCamIndex == 1)
            data.camType = CamType.LEFT_CORNOR;
        if (cornorCamIndex == 2)
            data.camType = CamType.RIGHT_CORNOR;
        if (data.camType == CamType.LEFT_CORNOR) {
			// setBallPos runs next and reassigns bGrid, so the ball cell used by later checks is
			// the one set there.
			bGrid = grids.Find (p => p.x == (numW - 1) && p.z == (numW - 1));
		} else {
			bGrid = grids.Find (p => p.x == 0 && p.z == 0);
		}
		data.playerWallNum = 0;
		data.wind = 0;
		data.windVel = Vector3.zero;
		if (isCornor) {
			data.ballNoDribble = true;
			data.ballComeTime = 0f;
		} else {
			// The int overload of Random.Range excludes its maximum, so f is 0, 1 or 2; case 0
			// sets no come time.
			float f = Random.Range (0, 3);
			if (f == 0)
				data.ballNoDribble = true;
			if (f == 1) {
				data.ballComeTime = 1f;
			}
			if (f == 2) {
				data.ballComeTime = 0f;
			}
		}
	}

	void setBallPos (LevelData data)
	{
		if (isCornor) {
			if (data.camType == CamType.LEFT_CORNOR) {
				data.ballPos = new Vector3 (-0.7f, 0, 0.1f);
			} else {
				data.ballPos = new Vector3 (0.7f, 0, 0.1f);
			}
		} else {
			if (data.camType == CamType.LEFT_CORNOR) {
				data.ballPos = new Vector3 (Random.Range (-0.72f, -0.55f), 0, Random.Range (0.15f, 0.8f));
			} else {
				data.ballPos = new Vector3 (Random.Range (0.72f, 0.55f), 0, Random.Range (0.15f, 0.8f));
			}
		}
		if (data.camType == CamType.LEFT_CORNOR) {
			// The ball cell is the first-row cell on the ball's side: column 0 for a left corner,
			// the last column for a right one.
			bGrid = grids.Find (p => p.x == 0 && p.z == 0);
		} else {
			bGrid = grids.Find (p => p.x == (numW - 1) && p.z == 0);
		}
    }

	void initGrids ()
	{
		for (int i = 0; i < numH; i++) {
			for (int j = 0; j < numW; j++) {
				PosGrid p = new PosGrid ();
				p.x = j;
				p.z = i;
				p.index = i * numW + j;
				// Cell centres: the range is split into numH rows and half a step is added.
				// Example: row 0 gives 0.12 + 0.5 * 0.76 / 20 = 0.139.
				p.pos.z = minZ + (maxZ - minZ) * i / (numH) + 0.5f * (maxZ - minZ) / numH;
				p.pos.x = minX + (maxX - minX) * j / (numW) + 0.5f * (maxX - minX) / numW;
				grids.Add (p);
			}
        }
	}

	void assignData (LevelData data)
	{
		// Appends to whatever the lists already hold.
		friendGrids.ForEach (p => data.friends.Add (p.pos));
		enemeyGrids.ForEach (p => data.enemeys.Add (p.pos));
	}

	float getDis (PosGrid p1, PosGrid p2)
	{
		// Distance is in grid cells, not world units, so thresholds like 5 mean cells.
		return Vector2.Distance (new Vector2(p1.x, p1.z), new Vector2(p2.x, p2.z));
	}
}
