/*
 * Spawns the pitch ground prefab chosen by a 1-based ground ID, read from replay data when
 * replaying or from the current level's data otherwise, under the ground child.
 */
using UnityEngine;

public class PitchGround : MonoBehaviour {
    public GameObject[] grounds;
    public int groundNum = 4;

    void Start() {
        var gameID = 1;
        if (GameSession.isReplay && ReplayManager.data != null) {
            gameID = ReplayManager.data.groundID;
        }
        else {
            gameID = LevelManager.instance.getDataByLevel(GameSession.level).groundID;
        }
        // IDs outside 1..grounds.Length fall back to 3; for example, an ID of 0 with four grounds
        // picks grounds[2].
        if (gameID < 1 || gameID > grounds.Length) {
            gameID = 3;
        }

        var goPrefab = Instantiate(grounds[gameID - 1]) as GameObject;
        goPrefab.transform.SetParent(transform.Find("ground"), false);
        goPrefab.transform.localPosition = Vector3.zero;
    }
}
