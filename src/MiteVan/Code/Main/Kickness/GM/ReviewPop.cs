/*
 * Once the academy level reaches 36, asks the player for a store review a single time. The flag is
 * set before the alert appears, so the prompt does not come back even if the player dismisses it.
 */
using UnityEngine;

public class ReviewPop : MonoBehaviour
{
    private void Start()
    {
        Debug.Log("level : " + GameSession.level.ToString());
        if (GameSession.mode == GameMode.ACADEMY && GameSession.level >= 36)
        {
            if (!Cookie.isReviewd)
            {
                Cookie.isReviewd = true;
                // The platform decides which link the confirm action opens.
                if (Application.platform == RuntimePlatform.Android)
                {
                    Alert.create(LM.getText("review5Stars"), delegate
                    {
                        Application.OpenURL("market://details?id=com.example.kickgame");
                    }, null, true);
                }
                else
                {
                    Alert.create(LM.getText("review5Stars"), delegate
                    {
                        Application.OpenURL(string.Empty);
                    }, null, true);
                }
            }
        }
    }
}
