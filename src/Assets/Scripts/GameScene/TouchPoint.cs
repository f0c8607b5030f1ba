/// <summary>
/// the trigger point a shooter's ball rests at, which also picks his kick's animation
/// </summary>
public enum TouchPoint
{
	LOW,
	MIDDLE,
	HIGH,
	TOP
}
