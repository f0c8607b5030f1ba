/*
 * NationRender shows one nation's icon and name as a list cell and passes a tap to the
 * ChooseNationView that contains it. The view fills its list with every configured nation and
 * stores the chosen nation id in InitLeagueSession. It then slides out and, after hideDuration,
 * opens ChooseFirstContractView and destroys itself.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class NationRender : ARender {
    protected override void refreshView() {
        base.refreshView();

        NationVO logic = data as NationVO;

        transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(logic.icon);

        transform.Find("Text").GetComponent<TextMeshProUGUI>().text = logic.name;
    }

    public override void onSelect() {
        GetComponentInParent<ChooseNationView>().onSelectTeam(data as NationVO);
    }

    public override void onDisSelect() {

    }
}

//a new career's nation: its national team is the player's, and its clubs come first among the first contracts
public class ChooseNationView : MonoBehaviour
{
	/// <summary>
	/// Seconds between starting the slide-out and opening the contract view.
	/// </summary>
	float hideDuration = 1;

	public static ChooseNationView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseNationView");
		GameObject obj = Instantiate(prefab) as GameObject;
		return obj.GetComponent<ChooseNationView>();
	}

	void Start()
	{
		GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(NationConfProxy.instance.getNationList());
	}

	public void onSelectTeam(NationVO nation)
	{
		SoundManager.playSound(SoundManager.instance.selectSomething);
		InitLeagueSession.myNation = nation.id;
		GetComponentInChildren<UISlideEffect>().hide(SlideDirection.leftToRight, false);
		// The next view is created and this one destroyed only after the delay, so the slide
		// animation can play out.
		DelayCall.call(delegate (object p) {
			ChooseFirstContractView.create();
			Destroy(gameObject);
		}, hideDuration);
	}
}
