/*
 * A startup step picks the UI language, then loads StartScene. On Android the load waits for the
 * StoragePermission callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitApplication : MonoBehaviour
{
	// Use this for initialization
	public static bool isBrzil=false;
	void Start () {
		initLang();
		
		if (Application.platform ==RuntimePlatform.Android)
		{
			// The scene loads whatever value the permission callback passes.
			StoragePermission.create(b => SceneManager.LoadScene("StartScene"));
		}
		else
			SceneManager.LoadScene("StartScene");
	}

	void initLang()
	{
		// A default language is chosen only when PlayerPrefs has no langID key. Any Chinese
		// variant maps to 2, Spanish to 3, Portuguese to 4, Italian to 5 and anything else to 1.
		if (!PlayerPrefs.HasKey("langID"))
		{
			if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
				Cookie.langID = 2;
			else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
				Cookie.langID = 2;
			else if (Application.systemLanguage == SystemLanguage.Chinese)
				Cookie.langID = 2;
			else if (Application.systemLanguage == SystemLanguage.Spanish)
				Cookie.langID = 3;
			else if (Application.systemLanguage == SystemLanguage.Portuguese)
				Cookie.langID = 4;
			else if (Application.systemLanguage == SystemLanguage.Italian)
				Cookie.langID = 5;
			else
				Cookie.langID = 1;
		}
		// Set from the system language on every launch, independent of the saved language choice.
		if (Application.systemLanguage == SystemLanguage.Portuguese || Application.systemLanguage == SystemLanguage.Spanish)
			isBrzil = true;
		LM.CURRENT_LANG = Cookie.langID;
	}
}
