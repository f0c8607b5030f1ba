/*
 * One row in a skill list. Its position among its siblings, counted from 1, selects the skill's
 * label and tutorial text, and is the index sent upward when the add button is pressed. setValue
 * shows progress out of 100 and allows adding only below 100 with points left. showEffect makes
 * the value text pop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkillRender : ARender
{
    public SkillRender()
    {

    }

    public void onClickAdd()
    {
        SendMessageUpwards("onClickRenderAdd" , getDex());
        // Marks the add tutorial as seen, using the same key string that ShowWhenHaveSkillPoints
        // holds in its key field.
        PlayerPrefs.SetInt("addSkillPointsTuto" , 1);
    }

    /// <summary>
    /// Returns the sibling position plus one, so the first child is skill 1; it returns 0 only if
    /// the row is not found under its parent.
    /// </summary>
    private int getDex()
    {
        for (int i = 0; i < this.transform.parent.childCount; i++)
        {
            if (this.transform.parent.GetChild(i) == this.transform)
            {
                return i + 1;
            }
        }
        return 0;
    }

    // Use this for initialization
    void Start()
    {
        transform.Find("Panel/Text").GetComponent<Text>().text = LM.getText("skill" + getDex());
    }

    public  void setValue(int value , int points)
    {
        // value is on a 0 to 100 scale; for example, 45 sets the slider to 0.45.
        GetComponentInChildren<Slider>().value = (value * 1.0f / 100);
        transform.Find("Panel/Slider/pTxt").GetComponent<Text>().text = value + "/" + 100;
        GetComponentInChildren<Button>().interactable = value < 100 && points > 0;
    }

    private Tweener _tween1;
    private Tweener _tween2;

    public void showEffect()
    {
        // Any running pop is killed first so the scales do not stack. The text grows to 2× in 0.2
        // s, then returns to 1× over 0.35 s starting at 0.22 s.
        if (_tween1 != null)
        {
            _tween1.Kill();
        }
        if (_tween2 != null)
        {
            _tween2.Kill();
        }
        _tween1 = transform.Find("Panel/Slider/pTxt").DOScale(2, 0.2f);
        _tween2 = transform.Find("Panel/Slider/pTxt").DOScale(1, 0.35f).SetDelay(0.22f);
    }

    public void onClickTuto()
    {
        Alert.create(LM.getText("skillTuto" + getDex()));
        SoundManager.playSound(SoundManager.instance.slide);
    }
}
