/*
 * Shows one pending contract offer built from a prefab. create stores the offer and a close
 * callback, and when Unity later calls Start it picks a zoom or slide entrance by type, fills the
 * team header and calls refreshView. refreshView fills the fees, targets, button visibility and
 * the status badge from pvo and the current league data. The negotiate, OK and close buttons call
 * confirmNegotiate, onOk and onClose. onOk and onClose start a hide animation and destroy the
 * object after hideDuration through a delayed callback. The _destroyed flag lets refreshView and
 * those delayed callbacks skip their work once the object has gone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ContractDetailView : MonoBehaviour
{
  /// <summary>
  /// Badge background colours used by refreshNegotiateView: closedColor for closed offers,
  /// acceptedColor for accepted offers, and normalColor for every other state while a league is
  /// running.
  /// </summary>
  public Color closedColor;
  public Color acceptedColor;
  public Color normalColor;
  /// <summary>
  /// Runs at most once, from onClose's delayed callback just before the object is destroyed; it is
  /// cleared afterwards and in OnDestroy, so it cannot fire again.
  /// </summary>
  public Action onCloseHandler;
  private TextMeshProUGUI transferFeeTxt;
  private TextMeshProUGUI salaryTxt;
  public ContractDetailViewType type;
  public PendingContractVO pvo;
  public ContractMoreView moreView;
  /// <summary>
  /// Set in OnDestroy and checked by refreshView, which NegotiatingView calls back later, and by
  /// onClose's delayed callback, so neither of them touches a destroyed object.
  /// </summary>
  private bool _destroyed;
  /// <summary>
  /// Seconds between starting the hide animation and destroying the view, used by onOk and onClose.
  /// </summary>
  private float hideDuration = 0.9f;

  /// <summary>
  /// The offer and callback are set before Unity calls Start, which reads pvo. type is not set
  /// here, so it keeps the prefab's value unless the caller assigns it before Start.
  /// </summary>
  public static ContractDetailView create(PendingContractVO pvo, Action onCloseHandler = null)
  {
    GameObject prefab = Resources.Load<GameObject>("ui/league/ContractDetailView");
    ContractDetailView view = Instantiate<GameObject>(prefab).GetComponent<ContractDetailView>();
    view.onCloseHandler = onCloseHandler;
    view.pvo = pvo;
    return view;
  }

  public bool createMoreView => this.type == ContractDetailViewType.MULTIPLE_CONTRACTS;

  private void Start()
  {
    // Single-contract views zoom in and all other types slide in; hide later checks which of the
    // two effects is enabled to pick the matching exit.
    if (this.type != ContractDetailViewType.SIGLE_CONTRACT)
    {
      this.GetComponentInChildren<UIZoomEffect>().enabled = false;
      this.GetComponentInChildren<UISlideEffect>().enabled = true;
    }
    else
    {
      this.GetComponentInChildren<UIZoomEffect>().enabled = true;
      this.GetComponentInChildren<UISlideEffect>().enabled = false;
    }
    // The multiple-contract list has no back button; leaving goes through onClose, which also
    // closes the shared more view.
    this.transform.Find("backBtn").gameObject.SetActive(this.type != ContractDetailViewType.MULTIPLE_CONTRACTS);
    if (this.createMoreView)
    {
      // Several detail views share one ContractMoreView: the first view creates it, and later
      // views reuse the static instance.
      if (ContractMoreView.instance == null)
      {
        this.moreView = ContractMoreView.create(this);
      }
      else
      {
        this.moreView = ContractMoreView.instance;
      }
    }
    // These are cached here because updateFeeTxt writes to them, and refreshView is only called
    // once they are set.
    Transform fee = this.transform.Find("Panel/Scaler/fee");
    this.transferFeeTxt = fee.Find("transterFee").GetComponentInChildren<TextMeshProUGUI>();
    this.salaryTxt = fee.Find("salary").GetComponentInChildren<TextMeshProUGUI>();
    TeamVO teamVO = TeamsConfigProxy.instance.getTeamVOByID(this.pvo.team);
    // Before a league exists the team's starting league is shown; during a league the simulated
    // league index is shown, since a team's level can differ from where it started.
    string leagueIndex = teamVO.initLeagueIndex;
    if (CookieForLeague.currentLeagueData != null)
      leagueIndex = WorldSimulator.getTeamLeagueIndex(teamVO.id);
    this.transform.Find("Panel/Scaler/simpleInfo").GetComponentInChildren<TextMeshProUGUI>().text = LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).name + " " + teamVO.name;
    this.transform.Find("Panel/Scaler/stars").GetComponentInChildren<TeamStarBar>().star = teamVO.star;
    int nationId = TeamsConfigProxy.instance.getTeamVOByID(teamVO.id).nationID;
    string icon = NationConfProxy.instance.getNationByID(nationId).icon;
    this.transform.Find("Panel/Scaler/simpleInfo/flag").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(icon);
    this.refreshView();
  }

  private void refreshView()
  {
    if (this._destroyed)
      return;
    this.transform.Find("Panel").GetComponent<CanvasGroup>().interactable = true;
    Transform fee = this.transform.Find("Panel/Scaler/fee");
    fee.Find("goalFee").GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("goalFee") + ": " + this.pvo.contract.goalAward;
    fee.Find("assitFee").GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("assitFee") + ": " + this.pvo.contract.assitAward;
    // Negotiation is offered only while this offer is open and negotiable, a league is running,
    // and no contract for next season has been accepted yet.
    this.transform.Find("Panel/Scaler/bottom/negoBtn").gameObject.SetActive(!this.pvo.closed && this.pvo.canNegotiate && CookieForLeague.currentLeagueData != null && CookieForLeague.currentLeagueData.nextContract == null);
    // This method only ever hides the confirm button, so once the offer closes or a next contract
    // is chosen, the button stays hidden across later refreshes.
    if (this.pvo.closed || CookieForLeague.currentLeagueData != null && CookieForLeague.currentLeagueData.nextContract != null)
      this.transform.Find("Panel/Scaler/bottom/confirmBtn").gameObject.SetActive(false);
    if (this.type == ContractDetailViewType.MULTIPLE_CONTRACTS)
      this.transform.Find("Panel/Scaler/bottom/closeBtn").gameObject.SetActive(false);
    this.updateFeeTxt(this.pvo.extraTransterFee, this.pvo.extraSalary);
    Transform expection = this.transform.Find("Panel/Scaler/expection");
    // A negative teamOrder shows the keepLeague text and 1 has its own text; any other value is
    // passed into c_teamOrder. ContractGenerator produces -1, 1, 3 or the team's rank.
    expection.Find("teamOrder").GetComponentInChildren<TextMeshProUGUI>().text = this.pvo.contract.teamOrder < 0 ? LM.getText("keepLeague") : (this.pvo.contract.teamOrder == 1 ? LM.getText("c_teamOrder1") : LM.getText("c_teamOrder", this.pvo.contract.teamOrder));
    expection.Find("goalNum").GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("c_goalNum", this.pvo.contract.goalNum.ToString());
    expection.Find("assistNum").GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("c_assitNum", this.pvo.contract.assistNum.ToString());
    // Ratios are stored as fractions and shown as whole percents, so 0.55 becomes 55.
    expection.Find("goalRatio").GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("c_goalRatio", Mathf.RoundToInt(this.pvo.contract.goalRatio * 100f));
    expection.Find("passRatio").GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("c_passRatio", Mathf.RoundToInt(this.pvo.contract.passRatio * 100f));
    // The cup is looked up from the team's starting league, not its current one. The cup line
    // appears only when the contract asks for a cup result and such a cup exists.
    string initLeagueIndex = TeamsConfigProxy.instance.getTeamVOByID(this.pvo.team).initLeagueIndex;
    CupVO cupByLeague = CupConfProxy.instance.getCupByLeague(initLeagueIndex);
    if (cupByLeague != null)
      expection.Find("cupOrder").GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("c_cupOrder", cupByLeague.name, CupSimulator.getOrderName(this.pvo.contract.cupOrder));
    expection.Find("cupOrder").gameObject.SetActive(this.pvo.contract.cupOrder > 0 && cupByLeague != null);
    expection.Find("award/Image/coinTxt").GetComponentInChildren<Text>().text = this.pvo.contract.finalAward.ToString();
    // The signature area appears only before a league exists, when onOk uses it to collect the
    // player's name.
    this.transform.Find("Panel/Scaler/sign").gameObject.SetActive(CookieForLeague.currentLeagueData == null);
    expection.Find("teamOrder/gem").gameObject.SetActive(false);
    expection.Find("cupOrder/gem").gameObject.SetActive(false);
    this.refreshNegotiateView();
    // For the current season's contract, the status badge and the close and confirm buttons are
    // hidden.
    if (!this.pvo.isCurrentSeaonContract)
      return;
    this.transform.Find("Panel/Scaler/status").gameObject.SetActive(false);
    this.transform.Find("Panel/Scaler/bottom/closeBtn").gameObject.SetActive(false);
    this.transform.Find("Panel/Scaler/bottom/confirmBtn").gameObject.SetActive(false);
  }

  /// <summary>
  /// A pending request (an extra above zero) is shown as base plus extra, with the extra in yellow.
  /// Otherwise, if the base has risen above a non-zero original value, the text shows original &gt;
  /// current and the hint icon appears. Example: original 800, base 950 and no extra give 800 &gt;
  /// 950 with the hint.
  /// </summary>
  private void updateFeeTxt(int exTranserFee, int exSalary)
  {
    this.transform.Find("Panel/Scaler/fee/transterFee/hint").gameObject.SetActive(false);
    if (exTranserFee > 0)
    {
      this.transferFeeTxt.text = LM.getText("transferFee") + ": " + this.pvo.contract.transterFee + " + " + "<color=#FFF700FF>" + exTranserFee + "</color>";
    }
    else
    {
      this.transferFeeTxt.text = LM.getText("transferFee") + ": " + this.pvo.contract.transterFee;
      if (this.pvo.contract.transterFee > this.pvo.orgTransferFee && this.pvo.orgTransferFee != 0)
      {
        this.transferFeeTxt.text = LM.getText("transferFee") + ": " + this.pvo.orgTransferFee + " > " + this.pvo.contract.transterFee;
        this.transform.Find("Panel/Scaler/fee/transterFee/hint").gameObject.SetActive(true);
      }
    }
    this.transform.Find("Panel/Scaler/fee/salary/hint").gameObject.SetActive(false);
    if (exSalary > 0)
    {
      this.salaryTxt.text = LM.getText("salary") + ": " + this.pvo.contract.salary + " + " + "<color=#FFF700FF>" + exSalary + "</color>";
    }
    else
    {
      this.salaryTxt.text = LM.getText("salary") + ": " + this.pvo.contract.salary;
      // Same rule as the transfer fee: an original of zero means there is no earlier value, so no
      // comparison is shown.
      if (this.pvo.contract.salary <= this.pvo.orgSalary || this.pvo.orgSalary == 0)
        return;
      this.salaryTxt.text = LM.getText("salary") + ": " + this.pvo.orgSalary + " > " + this.pvo.contract.salary;
      this.transform.Find("Panel/Scaler/fee/salary/hint").gameObject.SetActive(true);
    }
  }

  public void confirmNegotiate()
  {
    SoundManager.playSound(SoundManager.instance.btnClickSound, 0.0f, 1f, 1f);
    LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
    // Negotiating requires at least two open offers; with one or none an alert is shown instead.
    // The button is visible only while a league exists, which matches the unchecked read of
    // currentLeagueData here.
    if (currentLeagueData.pendingContracts.FindAll(p => !p.closed).Count <= 1)
    {
      Alert.create(LM.getText("cantNegotiate"), null, null, false);
    }
    else
    {
      // NegotiatingView calls refreshView when it finishes, so the fees and status then show the
      // club's response.
      NegotiatingView.create(this.pvo, () => this.refreshView());
    }
  }

  /// <summary>
  /// The badge is hidden when there is no league. If a next-season contract has been chosen, this
  /// team's offer reads as the deal in the normal colour and every other offer as closed. Otherwise
  /// the offer shows closed, accepted or nothing.
  /// </summary>
  private void refreshNegotiateView()
  {
    Image statusBg = this.transform.Find("Panel/Scaler/status/bg").GetComponent<Image>();
    this.setStatus(string.Empty);
    if (CookieForLeague.currentLeagueData == null)
      return;
    statusBg.color = this.normalColor;
    if (CookieForLeague.currentLeagueData.nextContract != null)
    {
      if (this.pvo.team == CookieForLeague.currentLeagueData.nextContract.team)
      {
        this.setStatus(LM.getText("contract_deal"));
        return;
      }
      this.setStatus(LM.getText("contract_closed"));
      statusBg.color = this.closedColor;
    }
    else
    {
      if (this.pvo.closed)
      {
        this.setStatus(LM.getText("contract_closed"));
        statusBg.color = this.closedColor;
      }
      // The accepted text is only for open offers, so a closed offer keeps the closed badge.
      if (!this.pvo.teamAccepted || this.pvo.closed)
        return;
      this.setStatus(LM.getText("contract_accepted"));
      statusBg.color = this.acceptedColor;
    }
  }

  private void setStatus(string msg)
  {
    // An empty message hides the badge, though the text is still written.
    this.transform.Find("Panel/Scaler/status").gameObject.SetActive(msg != string.Empty);
    this.transform.Find("Panel/Scaler/status").GetComponentInChildren<Text>().text = msg;
  }

  /// <summary>
  /// Before a league, an empty name is first filled with a default and the press ends there. A
  /// later press stores the name, slides the view out, and after hideDuration destroys it and opens
  /// the data-slot chooser. During a league, accepting goes through a confirmation alert unless
  /// AUTO_PLAY is set.
  /// </summary>
  public void onOk()
  {
    if (CookieForLeague.currentLeagueData == null)
    {
      if (this.transform.Find("Panel/Scaler/sign/InputField").GetComponent<InputField>().text == string.Empty)
      {
        this.transform.Find("Panel/Scaler/sign/InputField").GetComponent<InputField>().text = "Hunter";
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0.0f, 1f, 1f);
        return;
      }
      this.GetComponentInChildren<UISlideEffect>().showEffect = SlideDirection.leftToRight;
      InitLeagueSession.playerName = this.transform.Find("Panel/Scaler/sign/InputField").GetComponent<InputField>().text;
      this.hide();
      DelayCall.call(p =>
      {
        UnityEngine.Object.Destroy(this.gameObject);
        ChooseDataSlotView.create(false);
      }, this.hideDuration, null);
    }
    else if (!GameConfig.AUTO_PLAY)
      Alert.create(LM.getText("confirmContract", TeamsConfigProxy.instance.getTeamVOByID(this.pvo.team).name), () =>
      {
        // The offer is accepted and the view closed only after the player confirms.
        new AcceptNewContractCommand().excute(this.pvo);
        this.onClose();
      }, null, true);
    else
    {
      new AcceptNewContractCommand().excute(this.pvo);
      this.onClose();
    }
    SoundManager.playSound(SoundManager.instance.btnClickSound, 0.0f, 1f, 1f);
  }

  /// <summary>
  /// The hide animation and the shared more view's close happen at once. The callback, the destroy
  /// and, for the single-contract flow, the reopened first-contract chooser wait for hideDuration.
  /// </summary>
  public void onClose()
  {
    this.hide();
    DelayCall.call(p =>
    {
      if (!this._destroyed)
      {
        if (this.onCloseHandler != null)
          this.onCloseHandler();
        UnityEngine.Object.Destroy(this.gameObject);
        if (this.type == ContractDetailViewType.SIGLE_CONTRACT)
          ChooseFirstContractView.create().GetComponentInChildren<UISlideEffect>().showEffect = SlideDirection.leftToRight;
      }
      // The handler is cleared in both branches, so it runs at most once.
      this.onCloseHandler = null;
    }, this.hideDuration, null);
    if (this.moreView != null)
      this.moreView.onClose();
    SoundManager.playSound(SoundManager.instance.btnClickSound, 0.0f, 1f, 1f);
  }

  public void hide()
  {
    // The panel uses the exit that matches the entrance Start enabled; the back button always
    // slides out.
    if (this.transform.Find("Panel").GetComponent<UISlideEffect>().enabled)
      this.transform.Find("Panel").GetComponent<UISlideEffect>().hide(false);
    else
      this.transform.Find("Panel").GetComponent<UIZoomEffect>().hide(false);
    this.transform.Find("backBtn").GetComponent<UISlideEffect>().hide(false);
  }

  private void OnDestroy()
  {
    this._destroyed = true;
    this.onCloseHandler = null;
  }
}
