/*
 * Language picker. Start lists language ids from LM.LANG_ARR. Choosing one switches the language,
 * closes the picker and refreshes every LangRender so its text follows the new language. onClose
 * zooms the panel out and opens the start page after 0.8 s.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseLangView : MonoBehaviour
{
    public ChooseLangView()
    {

    }

    public static ChooseLangView create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseLangView");
        GameObject win = GameObject.Instantiate<GameObject>(prefab);
        var view = win.GetComponent<ChooseLangView>();
        return view;
    }

    // Use this for initialization
    void Start()
    {
        var dataProvider = new List<int>();
        // Starts at 1, so entry 0 is never offered. A length of 5 lists ids 1 to 4.
        for (int i = 1; i < LM.LANG_ARR.Length; i++)
        {
            dataProvider.Add(i);
        }
        transform.GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(dataProvider);
    }

    public void onChooseLang(int langID)
    {
         // The switch runs before the renders refresh, so they pick up the new language.
         new SwitchLangCommand().excute(langID);
        onClose();
        Debug.Log("chooseLang "+langID);
        SoundManager.playSound(SoundManager.instance.selectSomething);
        var renders = GetComponentsInChildren<LangRender>();
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].refresh();
        }
    }
    public void onClose()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        GetComponentInChildren<UIZoomEffect>().hide(true);

        DelayCall.call((p => {
            StartPageView.create();
        }), 0.8f);
    }
}
