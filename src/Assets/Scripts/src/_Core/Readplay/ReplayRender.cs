/*
 * Draws one row of the replay list from a ReplaySimpleData and handles play and delete for it.
 * Rows from another replay version are dimmed and, when tapped, offer deletion instead of
 * playback. Deleting removes the file, plays an exit effect, collapses the row's height and
 * destroys it, while ReplayView lowers its count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ReplayRender : ARender
{
    /// <summary>
    /// Set once deletion starts so later play taps or a second confirm do nothing.
    /// </summary>
    private bool _isDeleting;

    public override void onClickRender()
    {
        base.onClickRender();
        play();
    }

    protected override void refreshView()
    {
        base.refreshView();
        ReplaySimpleData vo = data as ReplaySimpleData;

        transform.Find("Panel/timeTxt").GetComponent<TextMeshProUGUI>().text = vo.date;
        transform.Find("Panel/leagueInfo/Text").GetComponent<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(vo.team1).name + " - " + TeamsConfigProxy.instance.getTeamVOByID(vo.team2).name;

        transform.Find("Panel/bg").gameObject.SetActive(!vo.avialiable);
        transform.Find("Panel/control/playBtn").GetComponent<Image>().color = vo.avialiable ? Color.white : new Color(1, 1, 1, 0.5f);
    }

    public void play()
    {
        if (_isDeleting)
            return;
        ReplaySimpleData vo = data as ReplaySimpleData;
        if (!vo.avialiable)
        {
            // Confirming this alert calls delete, which asks for a second confirmation.
            Alert.create(LM.getText("oldReplay"), delete, null, true);
            return;
        }
        GetComponentInParent<ReplayView>().playSingle(vo.name, false);
        SoundManager.playSound(SoundManager.instance.btnClickSound);
    }
    public void delete()
    {
        Alert.create(LM.getText("confirmDelReplay"), confirmDelete, null, true);
    }

    void confirmDelete()
    {
        if (_isDeleting)
            return;
        _isDeleting = true;
        ReplaySimpleData vo = data as ReplaySimpleData;
        CookieForReplay.deleteReplay(vo.name);

        // Shortens the exit effect by a fifth, e.g. 0.5s to 0.4s, before hiding it.
        GetComponentInChildren<FBSocreRenderEffect>().duration *= 0.8f; 
        GetComponentInChildren<FBSocreRenderEffect>().hide();
        GetComponentInChildren<CanvasGroup>().interactable = false;
        StartCoroutine(hide());

        SoundManager.playSound(SoundManager.instance.selectSomething);

        GetComponentInParent<ReplayView>().onDeleteReplay();
    }

    IEnumerator hide()
    {
        // Waits for the exit effect before collapsing the row.
        yield return new WaitForSeconds(0.45f);
        float h = GetComponent<LayoutElement>().preferredHeight;
        int tt = 10;
        // Over eleven frames the height falls linearly to zero: with h 100, i=5 sets 50 and i=10
        // sets 0, then the row is destroyed.
        for (int i = 0; i <= tt; i++)
        {
            yield return 0;
            float temp = (tt - (float)i) / tt * h;
            GetComponent<LayoutElement>().preferredHeight = temp;
        }
        Destroy(gameObject);
    }
    public override void onSelect()
    {
        base.onSelect();
        transform.Find("Panel").GetComponent<Image>().color = new Color(150 / 255f, 1, 171 / 255f);
    }

    public override void onDisSelect()
    {
        base.onDisSelect();
        transform.Find("Panel").GetComponent<Image>().color = Color.white;
    }
}
