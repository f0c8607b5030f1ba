using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Xunit;

public class UITests
{
	static string RowText(SimpleVList list, int i) => list.getRender(i).GetComponentInChildren<TextMeshProUGUI>().text;

	[Fact]
	public void ListRowsFollowTheirData()
	{
		TestGame.Fresh();
		Host.Start();
		Player.Frames(2);
		var list = new GameObject("list").AddComponent<SimpleVList>();
		list.renderPrefab = Resources.Load<GameObject>("ui/league/LangRender");
		list.dataProvider = DataProviderUtil.getDataProvier(new List<int> { 1, 2 });
		Assert.Equal(2, list.getRenderNum());
		Assert.IsType<LangRender>(list.getRender(1));
		Assert.Equal(LM.getText("lang2"), RowText(list, 1));
		// renderOrder is the row's index in the data, so the second item gets 1.
		Assert.Equal(1, list.getRender(1).renderOrder);

		list.dataProvider = DataProviderUtil.getDataProvier(new List<int> { 3 });
		// A new provider takes effect after one frame; the extra row from the longer list is
		// destroyed.
		Player.Frame();
		Assert.Equal(1, list.getRenderNum());
		Assert.Equal(LM.getText("lang3"), RowText(list, 0));
		Assert.Single(list.GetComponentsInChildren<LangRender>());

		list.dataProvider = null;
		Player.Frame();
		Assert.Equal(0, list.getRenderNum());
		Assert.Empty(list.GetComponentsInChildren<LangRender>());
	}

	[Fact]
	public void AlertOkAndCancelRunTheirHandlersOnce()
	{
		TestGame.Fresh();
		Host.Start();
		Player.Frames(2);
		int ok = 0, cancel = 0;
		Alert alert = Alert.create("sure?", () => ok++, () => cancel++);
		Player.Frame();
		Assert.Same(alert, Alert.instance);
		alert.onOk();
		// Once ok has run, the second ok and the cancel do nothing.
		alert.onOk();
		alert.onCancel();
		Player.Frame();
		Assert.Equal((1, 0), (ok, cancel));
		// The alert is destroyed on the next frame, so Unity's overloaded comparison makes it
		// equal null.
		Assert.True(alert == null && Alert.instance == null);

		Alert.create("sure?", () => ok++, () => cancel++);
		Player.Frame();
		Host.Run("key Escape");
		// The first Escape cancels the open alert; the second finds none and runs nothing.
		Host.Run("key Escape");
		Assert.Equal((1, 1), (ok, cancel));
	}

	[Fact]
	public void ATweenMovesWithItsEaseAndCompletesOnce()
	{
		TestGame.Fresh();
		var go = new GameObject("mover");
		int completed = 0;
		go.transform.DOMoveX(10f, 1f).SetEase(Ease.InSine).SetDelay(0.5f).OnComplete(() => completed++);
		Player.Frames(20);
		// Twenty frames fall inside the 0.5 s delay, so x has not moved.
		Assert.Equal(0f, go.transform.position.x, 3);
		Player.Frames(40);
		// At 60 frames, 0.5 s of delay and 0.5 s of tween have passed; InSine is 1 - cos(t·90°),
		// so at t = 0.5 this gives 10·(1 - cos 45°), about 2.93.
		Assert.Equal(10f * (1f - Mathf.Cos(Mathf.Deg2Rad * 45f)), go.transform.position.x, 1);
		Player.Frames(60);
		Assert.Equal(10f, go.transform.position.x, 3);
		// After 120 frames the move has ended at 10 and OnComplete has run only once.
		Assert.Equal(1, completed);
	}
}
