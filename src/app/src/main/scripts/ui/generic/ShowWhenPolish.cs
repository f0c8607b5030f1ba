/*
 * Sets the object active on Start by system language: flagged objects appear only for Polish or
 * when GameConfig.IS_DEBUG is set, and unflagged ones for every language but Polish.
 */
using UnityEngine;

public class ShowWhenPolish:MonoBehaviour
{
    
    public bool needShowWHenPolish;
    void Start()
    {
        if(needShowWHenPolish)
        {
            gameObject.SetActive(Application.systemLanguage==SystemLanguage.Polish || GameConfig.IS_DEBUG);
        }

        if(!needShowWHenPolish)
        {
            gameObject.SetActive(Application.systemLanguage!=SystemLanguage.Polish);
        }

    }

   
}
