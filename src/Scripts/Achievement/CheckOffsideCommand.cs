/*
 * Rebuilds GameSession.offsidePlayers for the current ball position. The enemy line is the
 * greatest enemy z; if the ball is behind it, every teammate except the ball holder standing more
 * than 0.2 past that line is marked offside.
 */
using UnityEngine;

class CheckOffsideCommand
{
    GameObject ball;

    public void excute(GameObject ball){
        this.ball = ball;
        checkOffside();
    }

    void checkOffside()
    {
        // Cleared first so an early return leaves the list empty.
        GameSession.instance.offsidePlayers.Clear();
        float ballZ = ball.transform.position.z;
        float enemyMinZ = getEnemeyMinZ();
        if (ballZ >= enemyMinZ) //必须在对方球员Z的后方才会有机会越位
        {
            return;
        }

        for (var i = 0; i < GameSession.instance.teamMates.Count; i++)
        {
            if (GameSession.instance.HoldingBallTeamMate == GameSession.instance.teamMates[i])
            {
                continue; //自己的防守球员是有可能顶高line的
            }
            // With the line at 14, a teammate at z 14.3 is added and one at 14.1 is not.
            if (GameSession.instance.teamMates[i].transform.position.z > enemyMinZ + 0.2f)
            {
                GameSession.instance.offsidePlayers.Add(GameSession.instance.teamMates[i]);
                Debug.Log("some player offside");
            }
        }
    }

    /// <summary>
    /// Despite the name, returns the largest enemy z; with no enemies it returns 99999, which puts
    /// the ball behind the line but leaves no teammate past it.
    /// </summary>
    float getEnemeyMinZ()
    {

        LevelData levelData = LevelManager.instance.getDataByLevel(GameSession.level);
        //-----------------------------------------
        // 如果无人盯防 看守门员外 是否无人
        //-----------------------------------------
        if (GameSession.instance.enemeys.Count == 0)
        {
            return 99999;

        }

        float maxZ = -100000;
        for (int i = 0; i < GameSession.instance.enemeys.Count; i++)
        {
            if (GameSession.instance.enemeys[i].transform.position.z > maxZ)
            {
                maxZ = GameSession.instance.enemeys[i].transform.position.z;
            }
        }
        return maxZ;
    }
}
