/*
 * Shows a prompt about unread mail with two buttons. create loads the prefab and stores both
 * callbacks, Start fills the text, and either button goes through close, which destroys the view
 * and then calls the chosen callback if one was given.
 */
using System;
using UnityEngine;
using TMPro;

//before the next match, when mail is unread: read it first, or go on to the match
public class MailHintView : MonoBehaviour
{
	private Action _onRead;
	private Action _onContinue;
	/// <summary>
	/// Set by the first close, so a second tap on either button does nothing.
	/// </summary>
	private bool _closed;

	public static MailHintView create(Action onRead, Action onContinue)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/MailHintView");
		GameObject go = Instantiate(prefab) as GameObject;
		MailHintView view = go.GetComponent<MailHintView>();
		view._onRead = onRead;
		view._onContinue = onContinue;
		return view;
	}

	void Start()
	{
		transform.Find("Panel/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("haveUnreadMail");
	}

	public void onRead()
	{
		close(_onRead);
	}

	public void onContinue()
	{
		close(_onContinue);
	}

	void close(Action next)
	{
		if (_closed)
			return;
		_closed = true;
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		Destroy(gameObject);
		if (next != null)
			next();
	}
}
