/*
 * Modal view for uploading the current replay with a name and a description. create instantiates
 * the prefab and stores a close callback that OnDestroy invokes, so every path that destroys the
 * view also runs it. The upload button is enabled only while both fields hold text, and it is
 * disabled together with the inputs while a request is pending.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UploadReplayView : MonoBehaviour
{

    public InputField nameTxt;
    public InputField descTxt;

    public Button uploadBtn;

    public GameObject loading;

    private Color enableColor;

    private Action closeHandler;

    private bool _destroyed;

	private string ownerIcon = string.Empty;

    public static UploadReplayView create(Action closeHandler)
    {
        GameObject p = Resources.Load<GameObject>("ui/replay/UploadReplayView");
        GameObject g = GameObject.Instantiate(p) as GameObject;
        UploadReplayView view = g.GetComponent<UploadReplayView>();
        view.closeHandler = closeHandler;
        return view;

    }

    private void Awake()
    {
        uploadBtn.interactable = false;
    }
    void Start()
    {
		// Kept so upload can restore the name field's colour after marking it red.
		enableColor = nameTxt.GetComponent<Image> ().color;
        if (GPlayService.instance != null && GPlayService.instance.isReady)
        {
		} else
		{
			nameTxt.text = string.Empty;
		}
        onTextFiledChange();
    }

    /// <summary>
    /// Hooked to the input fields; an empty name or description keeps uploading disabled.
    /// </summary>
    public void onTextFiledChange()
    {
        if (nameTxt.text == string.Empty || descTxt.text == string.Empty)
        {
            uploadBtn.interactable = false;
        }
        else
        {
            uploadBtn.interactable = true;
        }
    }

    public void close()
    {
        Destroy(this.gameObject);
    }

    public void upload()
    {
        if (nameTxt.text == string.Empty)
        {
			nameTxt.GetComponent<Image>().color = Color.red;
            return;
        }else
		{
			nameTxt.GetComponent<Image> ().color = enableColor;
		}
        // Outside the editor, a replay that is already uploaded is reported as a success without
        // being sent again.
        if (CookieForReplay.isReplayUploaded(ReplayManager.replayName) && !Application.isEditor)
        {
            Alert.create(LM.getText("uploadSuccess"), null, null, false);
            close();
            return;
        }

        if (!GMTTimer.instance.isReady)
        {
            ConnectInternetView.create(null);
            return;
        }

        byte[] data = ReplayManager.rawData;
        string owner = SystemInfo.deviceUniqueIdentifier;
		// The callback may run after the view is gone; _destroyed, set in OnDestroy, stops it from
		// touching destroyed UI. On failure the loading state is cleared so the user can retry.
		AWSManager.instance.PostObjectWithServerTime (owner, descTxt.text, nameTxt.text, ownerIcon, data, (bool p) => {
			
			if (!this._destroyed) {
				if (p) {
					Alert.create (LM.getText ("uploadSuccess"), null, null, false);
					close ();

					ReplayCloudSession.reset ();
				} else {
					Alert.create (LM.getText ("uploadReplayFail"), null, null, false);
					setLoading (false);
				}
			}
		});
        setLoading(true);

	}

    void setLoading(bool flag)
    {
        loading.gameObject.SetActive(flag);
        uploadBtn.interactable = !flag;
        nameTxt.interactable = descTxt.interactable = !flag;
    }

    private void OnDestroy()
    {
        _destroyed = true;
        if (closeHandler != null)
        {
            closeHandler();
        }
    }

}
