// Where a sliding panel comes in from: leftToRight comes from the left. Left2Right/Right2Left are other names (ContractMoreView) of the same two.
public enum SlideDirection
{
	leftToRight,
	rightToLeft,
	bottomToTop,
	Left2Right = leftToRight,
	Right2Left = rightToLeft
}
