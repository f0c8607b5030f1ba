/*
 * Ends the inherited wait by handing over to EnemeyPlayerAI, with its reaction time multiplier
 * scaled by delayMultipiler.
 */
using UnityEngine;

public class EnemeyPlayerWaitAI : FriendPlayerWaitAI
{
  public float delayMultipiler = 1;
  protected override void resetAI()
  {
    canUpdate = false;
    var enemeyAi = this.setAI<EnemeyPlayerAI>();
    enemeyAi.reactTimeMultiper *= this.delayMultipiler;
  }

}
