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
