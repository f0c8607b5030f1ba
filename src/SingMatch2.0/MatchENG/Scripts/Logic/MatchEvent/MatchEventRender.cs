/*
 * draws one row of the live match feed and plays its sound. setData fills the minute and text,
 * picks the panel sprite from the event kind and attacking side, and toggles the shield and attack
 * badges; the four show_ methods switch each badge's eff child separately.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MatchEventRender : ARender
{
    [SerializeField]
    Image _backImg;
    [SerializeField]
    Sprite _greenPanel;
    [SerializeField]
    Sprite _eventLeftPanel;
    [SerializeField]
    Sprite _eventRightPanel;
    [SerializeField]
    Sprite _eventRedLeftPanel;
    [SerializeField]
    Sprite _eventRedRightPanel;

    [SerializeField]
    Sprite _goalLeftPanel;
    [SerializeField]
    Sprite _goalRightPanel;

    //a line of the live match's feed: the minute, the commentary, the panel of the attacking side (a goal's, a miss's), the boosts that worked
    public void setData(MatchEventVO vo, string desc, bool isGoal, bool isMiss, bool isShoot, bool isPreShoot, bool isShield, bool isAttackBoost)
    {
        data = vo;
        transform.Find("Panel/timeTxt").GetComponent<TextMeshProUGUI>().text = vo.fullTime + "'";
        transform.Find("Panel/descTxt").GetComponent<TextMeshProUGUI>().text = desc;
        // home attacks use the left panels, away attacks the right ones.
        bool isLeft = vo.attackTeam == vo.homeTeam;
        AudioClip clip = SoundManager.instance != null ? SoundManager.instance.matchRender : null;
        // half markers take precedence over goal and miss, a goal over a miss; the matchRender
        // clip is swapped for cheerSound on a goal and for kickBallSound only on an ordinary shot
        // row, and stays null without a SoundManager instance.
        if (vo.isStartEvent || vo.isEndEvent)
        {
            _backImg.sprite = _greenPanel;
        }
        else if (isGoal)
        {
            _backImg.sprite = isLeft ? _goalLeftPanel : _goalRightPanel;
            clip = SoundManager.instance != null ? SoundManager.instance.cheerSound : null;
        }
        else if (isMiss)
        {
            _backImg.sprite = isLeft ? _eventRedLeftPanel : _eventRedRightPanel;
        }
        else
        {
            _backImg.sprite = isLeft ? _eventLeftPanel : _eventRightPanel;
            if (isShoot && SoundManager.instance != null)
            {
                clip = SoundManager.instance.kickBallSound;
            }
        }
        transform.Find("Panel/sheild").gameObject.SetActive(isShield);
        transform.Find("Panel/attack").gameObject.SetActive(isAttackBoost);
        SoundManager.playSound(clip);
    }

    /// <summary>
    /// hides the shield's eff object, while show_shield_txt only enables its Image; the attack pair
    /// does the same for the attack badge.
    /// </summary>
    void show_shield_img()
    {
        transform.Find("Panel/sheild/eff").gameObject.SetActive(false);
    }

    void show_shield_txt()
    {
        transform.Find("Panel/sheild/eff").GetComponent<Image>().enabled = true;
    }

    void show_attack_img()
    {
        transform.Find("Panel/attack/eff").gameObject.SetActive(false);
    }

    void show_attack_txt()
    {
        transform.Find("Panel/attack/eff").GetComponent<Image>().enabled = true;
    }
}
