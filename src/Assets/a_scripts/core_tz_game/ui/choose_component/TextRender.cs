/*
 * Generic list item that labels itself with a TeamVO or LeagueVO name. On click it reports the
 * team id as a string, or the league index, to the nearest IChooseLeagueOrTeam parent and shows
 * its selected marker. National teams also get their nation's flag icon.
 */
using UnityEngine;
using TMPro;
using UI = UnityEngine.UI;

public class TextRender : ARender
{
    #region ARender interface

    protected override void refreshView()
    {
        base.refreshView();
        if (data is TeamVO)
        {
            GetComponentInChildren<TextMeshProUGUI>().text = (data as TeamVO).name;
            if ((data as TeamVO).isNationalTeam)
            {
                transform.Find("icon").gameObject.SetActive(true);
                transform.Find("icon").GetComponent<UI.Image>().sprite = Resources.Load<Sprite>(NationConfProxy.instance.getNationByID((data as TeamVO).nationID).icon);
            }
        }
        if (data is LeagueVO)
        {
            GetComponentInChildren<TextMeshProUGUI>().text = (data as LeagueVO).name;
        }

    }

    #endregion

    // Use this for initialization
    void Start()
    {
        transform.Find("icon").gameObject.SetActive(false);
        transform.Find("selected").gameObject.SetActive(false);
    }

    public override void onClickRender()
    {
        base.onClickRender();
        if (data is TeamVO)
        {
            // Team ids are turned into strings so that teams and leagues go through the same
            // string callback.
            GetComponentInParent<IChooseLeagueOrTeam>().onSelectTeamOrLeague((data as TeamVO).id.ToString());
        }
        if (data is LeagueVO)
        {
            GetComponentInParent<IChooseLeagueOrTeam>().onSelectTeamOrLeague((data as LeagueVO).index);
        }
        transform.Find("selected").gameObject.SetActive(true);
    }
}
