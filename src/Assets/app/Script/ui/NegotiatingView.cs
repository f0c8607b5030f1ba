/*
 * Runs a contract negotiation dialog for a pending contract. Start caps two sliders using the
 * contract's salary and transfer fee, and each slider move rewrites both fee labels. Confirming
 * fixes the outcome at once through NegotiateUtil.negotiate and stores it in res. A coroutine then
 * plays a loading bar for about 2.5 seconds before it reveals the result sprite, sound and text.
 * The close callback runs from OnDestroy, so it fires when the dialog object is destroyed, not
 * when the close button is clicked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;


using TMPro;

public class NegotiatingView : MonoBehaviour
{
    public Slider salarySlider;
    public Slider transerFeeSlider;
    public TextMeshProUGUI transferFeeTxt;
    public TextMeshProUGUI salaryTxt;
    public Sprite acceptedColor;
    public Sprite newContractColor;
    public Sprite closedColor;
    public PendingContractVO pvo;
    //1 adopted   2 new contracted   3 closed
    public int res;
    public System.Action onCloseHandle;
    /// <summary>
    /// Start reads pvo, and it runs only after this returns, so the fields set here are in place
    /// for it.
    /// </summary>
    public static NegotiatingView create(PendingContractVO pvo,System.Action onCloseHandle)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/NegotiatingView");
        GameObject view = GameObject.Instantiate<GameObject>(prefab);
        NegotiatingView neg = view.GetComponent<NegotiatingView>();
        neg.pvo = pvo;
        neg.onCloseHandle = onCloseHandle;
        return neg;
    }
    void Start()
    {
        salarySlider.value = transerFeeSlider.value = 0;
        // Extra salary can reach a quarter of the current salary, rounded up: a salary of 1000
        // gives 250 and 1001 gives 251.
        salarySlider.maxValue = Mathf.CeilToInt(((float)pvo.contract.salary * 0.25f))  ;
        // Extra transfer fee can reach half the current fee, truncated: a fee of 301 gives 150.
        transerFeeSlider.maxValue = ((int)((float)pvo.contract.transterFee * 0.5f));
        // The negotiate button stays disabled until onSliderChange sees a slider above zero.
        transform.Find("Panel/btns/negoBtn").GetComponent<Button>().interactable = false;
        updateFeeTxt(0,0);
    }
    public void confirmNegotiate()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
        int exSalary = (int)salarySlider.value;
        int exTrander = (int)transerFeeSlider.value;
        // The outcome is decided here, before any animation, and waitForRes only reveals it.
        res = NegotiateUtil.negotiate(pvo.team,exSalary,exTrander);
        transform.Find("Panel/fee").GetComponent<CanvasGroup>().interactable = false;
        transform.Find("Panel/nego/loading").gameObject.SetActive(true);
        transform.Find("Panel/btns/negoBtn").GetComponent<Button>().interactable = false;
        // This hides the top close button so the dialog cannot be closed while the result is
        // pending; waitForRes later shows the close button under btns.
        transform.Find("Panel/closeBtn").gameObject.SetActive(false);
        StartCoroutine(waitForRes());
    }
    IEnumerator waitForRes()
    {
        transform.Find("Panel/nego/loading/bar").transform.DOScaleX(1,2.5f);
        // The wait is slightly longer than the 2.5 second bar tween, so the bar is full before the
        // result replaces it.
        yield return new WaitForSeconds(2.55f);
        transform.Find("Panel/nego/loading").gameObject.SetActive(false);
        transform.Find("Panel/nego/result").gameObject.SetActive(true);
        Sprite sprite = null;
        // A res outside 1 to 3 leaves the sprite null and plays no sound, but the text key is
        // still built from it.
        if (res == 1)
        {
            sprite = acceptedColor;
            SoundManager.playSound(SoundManager.instance.right, 0f, 1f, 1f);
        }
        if (res == 2)
        {
            sprite = newContractColor;
            SoundManager.playSound(SoundManager.instance.right, 0f, 1f, 1f);
        }
        if (res == 3)
        {
            sprite = closedColor;
            SoundManager.playSound(SoundManager.instance.error, 0f, 1f, 1f);
        }
        transform.Find("Panel/nego/result").GetComponent<Image>().sprite = sprite;
        transform.Find("Panel/nego/result/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("nego_res_" + res);
        transform.Find("Panel/btns/closeBtn").gameObject.SetActive(true);
        transform.Find("Panel/btns/negoBtn").gameObject.SetActive(false);
    }
    public void onSliderChange()
    {
        Transform feePanel = transform.Find("Panel/fee");
        if (salarySlider.value == 0 && transerFeeSlider.value == 0)
        {
            transform.Find("Panel/btns/negoBtn").GetComponent<Button>().interactable = false;
        }
        else
        {
            transform.Find("Panel/btns/negoBtn").GetComponent<Button>().interactable = true;
        }
        // The argument order is transfer fee first, salary second.
        updateFeeTxt((int)transerFeeSlider.value,(int)salarySlider.value);
        SoundManager.playSound(SoundManager.instance.btnLight, 0f, 1f, 1f);
    }
    /// <summary>
    /// Both labels are built the same way. With a positive extra the label shows "base + extra",
    /// with the extra in yellow. Otherwise it shows the base, or "original &gt; current" when the
    /// current value exceeds a nonzero original, so an original of 500 and a current of 600 give
    /// "500 &gt; 600".
    /// </summary>
    void updateFeeTxt(int exTranserFee,int exSalary)
    {
        Transform feePanel = transform.Find("Panel/fee");
        if (exTranserFee > 0)
        {
            transferFeeTxt.text = LM.getText("transferFee") + ": " + pvo.contract.transterFee.ToString() + " + " + "<color=#FFF700FF>" + exTranserFee + "</color>";
        }
        else
        {
            transferFeeTxt.text = LM.getText("transferFee") + ": " + pvo.contract.transterFee.ToString();
            if (pvo.contract.transterFee > pvo.orgTransferFee && pvo.orgTransferFee != 0)
            {
                transferFeeTxt.text = LM.getText("transferFee")+": "+pvo.orgTransferFee+" > "+pvo.contract.transterFee;
            }
        }
        if (exSalary > 0)
        {
            salaryTxt.text = LM.getText("salary") + ": " + pvo.contract.salary.ToString() + " + " + "<color=#FFF700FF>" + exSalary + "</color>";
        }
        else
        {
            salaryTxt.text = LM.getText("salary") + ": " + pvo.contract.salary.ToString();
            if (pvo.contract.salary > pvo.orgSalary && pvo.orgSalary != 0)
            {
                salaryTxt.text = LM.getText("salary")+": "+pvo.orgSalary + " > " + pvo.contract.salary;
            }
        }
    }
    public void onClose()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
        // This only starts the zoom-out effect; onCloseHandle runs later from OnDestroy.
        GetComponentInChildren<UIZoomEffect>().hide(true);
    }
    private void OnDestroy()
    {
        if (onCloseHandle != null)
            onCloseHandle();
        onCloseHandle = null;
    }
}
