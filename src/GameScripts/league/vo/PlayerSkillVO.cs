/*
 * Serializable set of five skill values. It has a value copy and a sum; for example, skills 3, 2,
 * 1, 4 and 5 total 15.
 */
using System;

[Serializable]
public class PlayerSkillVO
{
	public int power;
	public int spin;
	public int drop;
	public int volly;
	public int dribble;

	public PlayerSkillVO clone(){
		return new PlayerSkillVO{
			power=power,
			spin=spin,
			drop=drop,
			volly=volly,
			dribble=dribble
		};
	}

	public int total{
		get{return power+spin+dribble+volly+drop;}
	}
}
