/*
 * create stores the honor's number and whether it was obtained; Start then builds the view from
 * them. The text entry "honor" plus the number is split at '|' into a title and a description. The
 * icon is loaded with an _active or _inactive suffix, so dex 3 obtained loads
 * "achievementicons/3_active". close plays the click sound and zooms the panel out, which destroys
 * the whole view.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//what one of a season's honors (1-9 on a history row) stands for, and whether it was obtained that season
public class AchievementIntroView : MonoBehaviour
{
    private int _dex;
    private bool _obtained;

    public static AchievementIntroView create(int dex, bool obtained)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/AchievementIntroView");
        GameObject go = Instantiate(prefab);
        AchievementIntroView view = go.GetComponent<AchievementIntroView>();
        view._dex = dex;
        view._obtained = obtained;
        return view;
    }

    void Start()
    {
        // The text needs at least one '|', because info[1] is read below.
        string[] info = LM.getText("honor" + _dex).Split('|');
        transform.Find("Panel/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/" + _dex + (_obtained ? "_active" : "_inactive"));
        transform.Find("Panel/title").GetComponent<TextMeshProUGUI>().text = info[0];
        transform.Find("Panel/desc").GetComponent<TextMeshProUGUI>().text = info[1];
    }

    public void close()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        GetComponentInChildren<UIZoomEffect>().hide(true);
    }
}
