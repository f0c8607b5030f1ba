/*
 * Serializable contract terms: transfer fee, salary, award amounts, goal and assist counts, three
 * ratios, and order values for team and cup.
 */
using System;

[Serializable]
public class ContractVO
{
	public int id;

	public int transterFee;

	public int salary;

	public int goalAward;

	public int assitAward;

	public int finalAward;

	public int goalNum;

	public int assistNum;

	public float goalRatio;

	public float passRatio;

	public float dribbleRatio;


	public int teamOrder;

	public int cupOrder;

	/// <summary>
	/// Copies field by field; every field is a value type, so later edits to the copy never touch
	/// the original.
	/// </summary>
	public ContractVO clone(){
		return new ContractVO{
			id=id,
			transterFee=transterFee,
			salary=salary,
			goalAward=goalAward,
			assitAward=assitAward,
			finalAward=finalAward,
			goalNum=goalNum,
			assistNum=assistNum,
			goalRatio=goalRatio,
			passRatio=passRatio,
			dribbleRatio=dribbleRatio,
			teamOrder=teamOrder,
			cupOrder=cupOrder
		};
}



}
