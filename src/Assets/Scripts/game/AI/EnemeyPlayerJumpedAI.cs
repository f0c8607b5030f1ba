/*
 * Plays land (jump speed above 1) or stand1, then stand1 after 0.15 s, then after another 0.15 s
 * restores animation and returns to EnemeyPlayerAI.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemeyPlayerJumpedAI : BaseAI
{
  List<GameObject> tempArr = new List<GameObject>();

  /// <summary>
  /// Set by the caller right after setAI, before Start runs.
  /// </summary>
  public float jumpSpd;

  protected void Start()
  {
    GetComponent<APlayer>().disableAni = true;
    if (jumpSpd > 1)
    {
      _ani.playAni("land", false);
    }
    else
    {
      _ani.playAni("stand1", false);
    }
    delayTo(() =>
    {
      landed();
    }, 0.15f);
  }

  void landed()
  {
    _ani.playAni("stand1", false);
    delayTo(() =>
    {
      resumeState();
    }, 0.15f);
  }

  void resumeState()
  {
    GetComponent<APlayer>().disableAni = false;
    this.setAI<EnemeyPlayerAI>();
  }
}
