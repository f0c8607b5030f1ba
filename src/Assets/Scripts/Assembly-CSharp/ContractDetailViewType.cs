//a contract alone (the first contract: its back button returns to the first contracts) or one of the season's offers
public enum ContractDetailViewType
{
	SIGLE_CONTRACT,
	MULTIPLE_CONTRACTS,
	FIRST_CONTRACT = SIGLE_CONTRACT
}
