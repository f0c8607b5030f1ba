using UnityEngine;
using UnityEngine.UI;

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
