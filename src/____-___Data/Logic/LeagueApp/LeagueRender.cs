/*
 * Labels a list item with its data's string and, on click, sends that string up to any
 * onSelectLeague handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueRender : ARender
{
    protected override void refreshView()
    {
        base.refreshView();
        GetComponentInChildren<Text>().text = data.ToString();
    }

    public override void onClickRender()
    {
        base.onClickRender();
        SendMessageUpwards("onSelectLeague", data.ToString(), SendMessageOptions.DontRequireReceiver);
    }

}
