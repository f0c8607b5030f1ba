//the kits that ChooseKitView offers: national teams' or clubs'
public enum ChooseKitViewType
{
	nationalTour,
	clubTour
}
