/*
 * A prefab-backed prompt that asks the player to connect the sign-in service. create loads and
 * instantiates the prompt. Either button, or a service that is already ready, destroys it, and
 * onOk starts authentication without waiting for its result.
 */
using com.mygame.basic;
using DG.Tweening;
using g;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConnectGPlayAlert : MonoBehaviour
{
    public static ConnectGPlayAlert create()
    {
        GameObject pre = Resources.Load<GameObject>("ui/league/ConnectGPlayAlert");
        GameObject v = Instantiate(pre);
        ConnectGPlayAlert r = v.GetComponent<ConnectGPlayAlert>();
        return r;
    }

    [SerializeField]
    private Image _icon;
    [SerializeField]
    private TextMeshProUGUI _caption;
    [SerializeField]
    private Sprite _googlePlayIcon;
    [SerializeField]
    private Sprite _gameCenterIcon;

    void Start()
    {
        _icon.sprite = _googlePlayIcon;
        _caption.text = LM.getText("connectGP");

        // If the service is already ready, the prompt closes in its first frame.
        if (GPlayService.instance.isReady)
        {
            close();
        }
    }

    public void onCancel()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        close();
    }

    public void onOk()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        // Authenticate runs before close, and the alert is destroyed without listening for success
        // or failure.
        GPlayService.instance.Authenticate();
        close();
    }

    void OnDestroy()
    {
        
    }

    void close()
    {
        Destroy(gameObject);
    }
}
