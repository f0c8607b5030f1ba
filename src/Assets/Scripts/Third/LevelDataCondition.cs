/*
 * Request read by LeagueLevelManager.generate; its kick type selects the generation branch.
 */
using UnityEngine;

public class LevelDataCondition 
{
    public KickType kickType;
    public int cornorCamIndex;
    public bool isEasyShoot;
    public bool isGT;
}
