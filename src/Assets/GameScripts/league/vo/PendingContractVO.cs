/*
 * Serializable contract offer: a base ContractVO plus extra fee and salary, original and maximum
 * values, state flags, and a negotiation round counter that starts at zero.
 */
using System;

[Serializable]
public class PendingContractVO
{
	public int extraTransterFee;

	public int extraSalary;

	public int team;

	public bool closed;

	public bool teamAccepted;

	public ContractVO contract;

	public int orgSalary;

	public int orgTransferFee;

	public int maxSalary;

	public int maxTransferFee;

	public bool isCurrentSeaonContract;
	public int negotiateRounds=0;
	public bool canNegotiate=true;
}
