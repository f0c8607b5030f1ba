/*
 * Lists the stored league's mails as MailRender rows and shows one mail's detail with its award. A
 * row click is sent upward to onChooseMail, which marks the mail read, saves, and redraws the
 * detail and the list. onGetAward credits coins, gems and the item, saves once, and redraws both.
 * refreshList copies and reverses the stored list, so the stored order stays as it is. onBack
 * slides the panels out, then after hideDuration destroys this view and builds the hub again.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//a mail of the inbox: its title and round, marked while unread and while its award waits
public class MailRender : ARender
{
	protected override void refreshView()
	{
		base.refreshView();
		MailVO mail = data as MailVO;
		transform.Find("title").GetComponent<TextMeshProUGUI>().text = MailConfProxy.instance.getMailTitleByType(mail.type, mail.team, mail.awardCoins, mail.itemID);
		transform.Find("round").GetComponent<TextMeshProUGUI>().text = LM.getText("round_", mail.startRound);
		// The new marker stays until onChooseMail sets readed.
		transform.Find("new").gameObject.SetActive(!mail.readed);
		// Needs both an award and that it was not taken yet; a mail with nothing to give never
		// shows the marker.
		transform.Find("award").gameObject.SetActive(MailView.haveAward(mail) && !mail.awardGot);
	}

	public override void onClickRender()
	{
		base.onClickRender();
		// DontRequireReceiver keeps the click silent when no ancestor has onChooseMail.
		SendMessageUpwards("onChooseMail", data as MailVO, SendMessageOptions.DontRequireReceiver);
	}
}

//the hub's inbox: the season's mails, newest first; a mail opened is read, and its award (coins, gems, an item for some rounds) is taken once
public class MailView : MonoBehaviour
{
	/// <summary>
	/// The mail shown in the detail; it is null until a row is chosen, which onGetAward checks.
	/// </summary>
	private MailVO _mail;
	private bool _isHide;
	private float hideDuration = 0.96f;

	public static MailView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/MailView");
		GameObject go = Instantiate(prefab) as GameObject;
		return go.GetComponent<MailView>();
	}

	public static bool haveAward(MailVO mail)
	{
		// Any one positive amount counts; for example, a mail with only gtNum 2 has an award.
		return mail.awardCoins > 0 || mail.awardGems > 0 || mail.itemID > 0 || mail.gtNum > 0;
	}

	void Start()
	{
		transform.Find("Panel/detail").gameObject.SetActive(false);
		refreshList();
	}

	private void refreshList()
	{
		// A copy, so the Reverse below leaves the saved order alone.
		List<MailVO> mails = new List<MailVO>(CookieForLeague.currentLeagueData.mails);
		mails.Reverse();
		transform.Find("Panel/empty").gameObject.SetActive(mails.Count == 0);
		GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(mails);
	}

	public void onChooseMail(MailVO mail)
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		_mail = mail;
		Transform detail = transform.Find("Panel/detail");
		detail.gameObject.SetActive(true);
		detail.Find("title").GetComponent<TextMeshProUGUI>().text = MailConfProxy.instance.getMailTitleByType(mail.type, mail.team, mail.awardCoins, mail.itemID);
		detail.Find("Text").GetComponent<TextMeshProUGUI>().text = MailConfProxy.instance.getMailStrByType(mail.type, mail.team, mail.awardCoins, mail.itemID);
		// Saves only on the first open, so reopening a read mail writes nothing.
		if (!mail.readed)
		{
			mail.readed = true;
			CookieForLeague.saveCurrentLeague();
		}
		refreshAward();
		// The list is rebuilt so the row drops its unread marker.
		refreshList();
	}

	private void refreshAward()
	{
		Transform award = transform.Find("Panel/detail/award");
		award.gameObject.SetActive(haveAward(_mail));
		award.Find("coin").gameObject.SetActive(_mail.awardCoins > 0);
		award.Find("coin/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("coinsadd_", _mail.awardCoins);
		// Gems and gtNum show as one sum, the same sum onGetAward credits: awardGems 5 with gtNum
		// 3 shows 8.
		award.Find("gem").gameObject.SetActive(_mail.awardGems + _mail.gtNum > 0);
		award.Find("gem/Text").GetComponent<TextMeshProUGUI>().text = (_mail.awardGems + _mail.gtNum).ToString();
		award.Find("item").gameObject.SetActive(_mail.itemID > 0);
		if (_mail.itemID > 0)
		{
			ItemVO item = ItemConfProxy.instance.getItemVOByID(_mail.itemID);
			award.Find("item").GetComponent<Image>().sprite = Resources.Load<Sprite>(item.icon);
			award.Find("item/Text").GetComponent<TextMeshProUGUI>().text = item.name + " " + LM.getText("addRounds", _mail.freeRound);
		}
		award.Find("getBtn").GetComponent<Button>().interactable = !_mail.awardGot;
	}

	//the goal attempts (gtNum) are paid in gems
	public void onGetAward()
	{
		// A second tap, or a tap before any mail is chosen, stops here, so an award is credited at
		// most once.
		if (_mail == null || _mail.awardGot || !haveAward(_mail))
			return;
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		_mail.awardGot = true;
		if (_mail.awardCoins > 0)
		{
			CoinUtil.changeCoin(_mail.awardCoins);
			LeagueSession.instance.onCoinChange();
		}
		if (_mail.awardGems + _mail.gtNum > 0)
		{
			GemsUtil.changeGems(_mail.awardGems + _mail.gtNum);
			LeagueSession.instance.onGemChange();
		}
		if (_mail.itemID > 0)
		{
			vo.addFreeItem(_mail.itemID, _mail.freeRound);
			LeagueSession.instance.onItemAdd();
		}
		// One save covers the awardGot flag and every credit above.
		CookieForLeague.saveCurrentLeague();
		SoundManager.playSound(SoundManager.instance.coin);
		refreshAward();
		refreshList();
	}

	public void onBack()
	{
		// Stops a second tap from starting another slide-out and hub creation.
		if (_isHide)
			return;
		_isHide = true;
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		UISlideEffect[] ues = GetComponentsInChildren<UISlideEffect>();
		for (int i = 0; i < ues.Length; i++)
			ues[i].hide();
		LeagueSession.instance.slidingUI();
		// Runs after the slide-out: destroys this view, then creates the hub.
		DelayCall.call(delegate (object p) {
			Destroy(gameObject);
			LeagueMainView.create();
		}, hideDuration);
	}
}
