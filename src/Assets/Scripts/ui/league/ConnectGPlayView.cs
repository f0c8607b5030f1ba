/*
 * A sign-in step that leads on to LeagueMainView. Start skips ahead if the service is ready,
 * Cancel skips directly, and OK authenticates and advances only on success. The handlers are
 * subscribed on OK and removed on success, failure or destroy, so a failed attempt leaves the view
 * open for another try.
 */
using com.mygame.basic;
using DG.Tweening;
using g;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConnectGPlayView : MonoBehaviour
{
    public static ConnectGPlayView create()
    {
        GameObject pre = Resources.Load<GameObject>("ui/league/ConnectGPlayView");
        GameObject v = Instantiate(pre);
        ConnectGPlayView r = v.GetComponent<ConnectGPlayView>();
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
    /// <summary>
    /// nextStep sets this so that LeagueMainView is created only once, even if both Start and a
    /// success callback reach it.
    /// </summary>
    private bool _hide;

    void Start()
    {
        if (GPlayService.instance.isReady)
        {
            nextStep();
        }
        _icon.sprite = _googlePlayIcon;
        _caption.text = LM.getText("connectGP");
    }

    public void onCancel()
    {
        nextStep();
    }

    public void onOk()
    {
        GPlayService.instance.OnConnectSuccessHandler += OnConnectSucess;
        GPlayService.instance.OnConnectFailHandler += OnConnectFail;
        GPlayService.instance.Authenticate();
    }

    private void OnConnectSucess()
    {
        nextStep();
        GPlayService.instance.OnConnectSuccessHandler -= OnConnectSucess;
        GPlayService.instance.OnConnectFailHandler -= OnConnectFail;
    }

    private void OnConnectFail()
    {
        // On failure an alert is shown and the view stays open; the handlers are removed so that
        // the next OK subscribes them only once.
        Alert.create(LM.getText("connectGPFail"));
        GPlayService.instance.OnConnectSuccessHandler -= OnConnectSucess;
        GPlayService.instance.OnConnectFailHandler -= OnConnectFail;
    }

    void OnDestroy()
    {
        GPlayService.instance.OnConnectSuccessHandler -= OnConnectSucess;
        GPlayService.instance.OnConnectFailHandler -= OnConnectFail;
    }

    private void nextStep()
    {
        if (_hide)
        {
            return;
        }
        _hide = true;
        LeagueMainView.create();
        Destroy(gameObject);
    }
}
