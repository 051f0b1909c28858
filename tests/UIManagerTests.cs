/*
 * Tests UIManager's popup stack, whose top is the Current popup, along with its loading screens,
 * messages, tutorial arrows and input masks. Stacked popups hide the one below and bring it back
 * on close. Single popups open only when nothing is current, and some popups replace the current
 * one or wait behind it. Input is checked through camera masks: 1024 on the page camera (main or
 * drive) and 2048 on the popup camera when they take input, 0 when blocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UIManagerTests : GameTest {
	/// <summary>
	/// Collects the direct children of UIManager that carry PopupTutoArrow, in child order, which
	/// the arrow index calls in the test below work on.
	/// </summary>
	private PopupTutoArrow[] Arrows() {
		List<PopupTutoArrow> arrows = new List<PopupTutoArrow>();
		for(int i = 0; i < ui.transform.childCount; i++) {
			if(ui.transform.GetChild(i).GetComponent<PopupTutoArrow>() != null) {
				arrows.Add(ui.transform.GetChild(i).GetComponent<PopupTutoArrow>());
			}
		}
		return arrows.ToArray();
	}

	[Fact]
	public void LoadingScreenBlocksInputUntilClosed() {
		ui.SetTutoArrow("tap", Vector3.zero);
		ui.OpenLoading();
		// The small loading popup is not shown while the full one is open, and opening loading
		// removes the tutorial arrow and blocks both cameras.
		ui.OpenLoadingSmall();
		Assert.NotNull(Find("Loading(Clone)"));
		Assert.Null(Find("Loading_small(Clone)"));
		Assert.Null(Find("tuto_arrow(Clone)"));
		Assert.Equal(0, MainMask);
		Assert.Equal(0, ui.uiCam.eventReceiverMask);
		ui.CloseLoading();
		Assert.Null(Find("Loading(Clone)"));
		Assert.Equal(2048, ui.uiCam.eventReceiverMask);
		Assert.Equal(1024, MainMask);

		// With notice over ranking, CloseLoading removes only the small loading popup. The main
		// mask stays 0 because popups remain open.
		ui.OpenRanking();
		ui.OpenNotice();
		ui.OpenLoadingSmall();
		ui.CloseLoading();
		Assert.Null(Find("Loading_small(Clone)"));
		Assert.Equal("notice(Clone)", Current.name);
		Assert.Equal(0, MainMask);
	}

	[Fact]
	public void UpdateNoticeFadesThenGoes() {
		ui.ShowRequireUpdate(true);
		// Halfway through the fade at 3.5 s the alpha is about 0.5, and by 4.1 s the texture is
		// destroyed. Assert.True with == is used because a destroyed Unity object compares equal
		// to null only through that operator. The later ShowRequireUpdate(false) must cope with
		// the texture being gone.
		Player.Run(3.5f);
		Assert.InRange(ui.playServiceTexture.alpha, 0.4f, 0.6f);
		Player.Run(0.6f);
		Assert.True(ui.playServiceTexture == null);
		ui.ShowRequireUpdate(false);

		Start();
		ui.ShowRequireUpdate(false);
		Assert.Null(Find("playServiceTexture"));
	}

	[Fact]
	public void PageInputFollowsTheLevel() {
		GameManager.Instance.banner.SetActive(true);
		ui.PageActive(true);
		Assert.False(GameManager.Instance.banner.activeSelf);
		ui.PopupActive(false);
		Assert.Equal(0, ui.uiCam.eventReceiverMask);

		// In the DRIVE level, page input goes to DriveManager's camera: 1024 with no popup and 0
		// once ranking is open.
		DriveManager drive = new GameObject("drive").AddComponent<DriveManager>();
		drive.uiCam = new GameObject("driveCam").AddComponent<UICamera>();
		GameManager.Instance.currentLevel = CustomLevel.DRIVE;
		ui.PageActive(true);
		Assert.Equal(1024, drive.uiCam.eventReceiverMask);
		ui.OpenRanking();
		ui.PageActive(true);
		Assert.Equal(0, drive.uiCam.eventReceiverMask);

		// For SPLASH the camera used is the one named "Camera" under "UI Root (2D)", so this
		// hierarchy is built by hand.
		GameObject root = new GameObject("UI Root (2D)");
		GameObject splashCam = new GameObject("Camera");
		splashCam.transform.parent = root.transform;
		UICamera cam = splashCam.AddComponent<UICamera>();
		GameManager.Instance.currentLevel = CustomLevel.SPLASH;
		ui.ClosePopupAll();
		ui.PageActive(true);
		Assert.Equal(1024, cam.eventReceiverMask);
	}

	[Fact]
	public void SmallMessageShowsOutsideTheStackAndGoes() {
		ui.OpenSmallMessage("saved");
		GameObject small = Find("message_small(Clone)");
		Assert.Equal("saved", small.GetComponent<PopupMessageSmall>().messageLabel.text);
		// The small message sits in front at z = -10, is not pushed as Current, and is gone after
		// 2.1 s.
		Assert.Equal(-10, small.transform.localPosition.z);
		Assert.Null(Current);
		Player.Run(2.1f);
		Assert.Null(Find("message_small(Clone)"));
	}

	[Fact]
	public void MessagesStackAndCallBackAfterClosing() {
		List<string> calls = new List<string>();
		ui.OpenRanking();
		ui.OpenMessage("one");
		// Opening the same text twice yields one message, since a single OK returns to ranking.
		ui.OpenMessage("one");
		Assert.Null(Find("ranking(Clone)"));
		PopupMessage message = Current.GetComponent<PopupMessage>();
		Assert.Equal("OK", message.okButton.text);
		Assert.False(message.cancelButton.gameObject.activeSelf);
		message.OnOk();
		Assert.Equal("ranking(Clone)", Current.name);

		ui.OpenMessage("two", () => calls.Add("ok"));
		ui.OpenMessage("three", PopupType.MESSAGE_CONFIRM, () => calls.Add("yes"));
		// Cancel on "five" has no callback, so the first call recorded is "four"'s. A message is
		// still current when that callback runs. The callbacks fire in closing order, and unset
		// buttons read "OK" and "Cancel".
		ui.OpenMessage("four", PopupType.MESSAGE_CONFIRM, null, () => calls.Add("no:" + Current.name));
		ui.OpenMessage("five", PopupType.MESSAGE_CONFIRM, null, null, "Go", "Stay");
		message = Current.GetComponent<PopupMessage>();
		Assert.Equal("Go", message.okButton.text);
		Assert.Equal("Stay", message.cancelButton.text);
		message.OnCancel();
		Current.GetComponent<PopupMessage>().OnCancel();
		Assert.Equal("Cancel", Current.GetComponent<PopupMessage>().cancelButton.text);
		Current.GetComponent<PopupMessage>().OnOk();
		Current.GetComponent<PopupMessage>().OnOk();
		Assert.Equal(new string[] { "no:message(Clone)", "yes", "ok" }, calls.ToArray());
		Assert.Equal("ranking(Clone)", Current.name);
	}

	[Fact]
	public void StackedPopupsOpenOverTheCurrentOne() {
		CarData car = new CarData();
		car.name = "Roadster";
		Dictionary<string, Action> openers = new Dictionary<string, Action>();
		openers["ranking"] = ui.OpenRanking;
		openers["promotion"] = ui.OpenPromotion;
		openers["daily_bonus"] = ui.OpenDailyBonus;
		openers["start_item"] = ui.OpenStartItem;
		openers["car_info"] = () => ui.OpenCarInfo(car);
		openers["car_shop"] = () => ui.OpenCarShop(car);
		openers["share"] = ui.OpenNewRecord;
		openers["notice"] = ui.OpenNotice;
		openers["setting_language"] = ui.OpenSelectLanguage;
		openers["select_job"] = ui.OpenSelectType;
		openers["setting_locale"] = () => ui.OpenSettingLocale(false);
		openers["mail"] = ui.OpenMail;
		string below = null;
		// Each opener must make its popup current and hide the previous one, which Find then
		// cannot see because it returns only active objects.
		foreach(KeyValuePair<string, Action> opener in openers) {
			opener.Value();
			Assert.Equal(opener.Key + "(Clone)", Current.name);
			if(below != null) {
				Assert.Null(Find(below));
			}
			below = Current.name;
		}
		// OpenNewRanking uses the share prefab. Popups further down still carry the data they were
		// opened with.
		ui.OpenNewRanking(3);
		Assert.Equal("share(Clone)", Current.name);
		Assert.True(ui.transform.FindChild("select_job(Clone)").GetComponent<PopupJobSelect>().selectButton.activeSelf);
		Assert.Equal("Roadster", ui.transform.FindChild("car_shop(Clone)").GetComponent<PopupCarShop>().carNameLabel.text);
		Assert.Equal("Roadster", ui.transform.FindChild("car_info(Clone)").GetComponent<PopupCarInfo>().carNameLabel.text);
	}

	[Fact]
	public void SinglePopupsOpenOnlyWhenNoneIsCurrent() {
		Action[] openers = { ui.OpenMissionGame, ui.OpenResumeGame, ui.OpenPause, ui.OpenSettings, ui.OpenViewType };
		string[] names = { "select_friends", "resume", "pause", "settings", "select_job" };
		for(int i = 0; i < openers.Length; i++) {
			openers[i]();
			Assert.Equal(names[i] + "(Clone)", Current.name);
			// The next opener, wrapping from the last to the first by modulo, is tried while a
			// popup is current and must leave Current unchanged.
			openers[(i + 1) % openers.Length]();
			Assert.Equal(names[i] + "(Clone)", Current.name);
			Current.GetComponent<Popup>().Close();
		}
		ui.OpenViewType();
		// OpenViewType uses the select_job prefab with its select button hidden, unlike
		// OpenSelectType.
		Assert.False(Current.GetComponent<PopupJobSelect>().selectButton.activeSelf);
	}

	[Fact]
	public void ReplacingPopupsBecomeCurrent() {
		UserData user = new UserData();
		user.name = "Kim";
		Dictionary<string, Action> openers = new Dictionary<string, Action>();
		openers["mission_main"] = () => ui.OpenStageInfo(2);
		openers["license"] = () => ui.OpenPlayerLicense(user);
		openers["tutorial_control"] = ui.OpenTutorialControl;
		openers["tutorial"] = ui.OpenTutorial;
		openers["tutorial_collision"] = () => ui.OpenTutorialCollision(4);
		openers["control"] = ui.OpenControlSelect;
		openers["bonus"] = ui.OpenBonus;
		openers["cross_promotion"] = ui.OpenFreeCoin;
		openers["terms"] = ui.OpenTerms;
		// Each opener must become current whatever is open, and the main page stays blocked.
		foreach(KeyValuePair<string, Action> opener in openers) {
			opener.Value();
			Assert.Equal(opener.Key + "(Clone)", Current.name);
			Assert.Equal(0, MainMask);
		}
		Assert.Equal("Kim", Text("nameLabel"));
		Assert.Equal("4", Text("pageLabel"));
	}

	[Fact]
	public void ResultWaitsBehindTheCurrentPopup() {
		// With nothing open, the result shows at once. Over pause it waits unseen and appears when
		// pause closes.
		ui.OpenResult(120);
		Assert.Equal("120", Current.GetComponent<PopupResult>().recordLabel.text);
		Current.GetComponent<Popup>().Close();
		ui.OpenPause();
		ui.OpenResult(95);
		Assert.Null(Find("result(Clone)"));
		Current.GetComponent<Popup>().Close();
		Assert.Equal("95", Current.GetComponent<PopupResult>().recordLabel.text);
	}

	[Fact]
	public void ClosingWalksBackThenLiftsThePause() {
		DriveManager drive = new GameObject("drive").AddComponent<DriveManager>();
		drive.uiCam = new GameObject("driveCam").AddComponent<UICamera>();
		GameManager.Instance.currentLevel = CustomLevel.DRIVE;
		// Closing steps back notice, then ranking, then pause. The drive stays paused until the
		// pause popup itself closes, which restores timeScale 1 and the drive camera's 1024.
		drive.Pause(true);
		ui.OpenPause();
		ui.OpenRanking();
		ui.OpenNotice();
		Current.GetComponent<Popup>().Close();
		Assert.Equal("ranking(Clone)", Current.name);
		Current.GetComponent<Popup>().Close();
		Assert.Equal("pause(Clone)", Current.name);
		Assert.True(drive.isPause);
		Current.GetComponent<Popup>().Close();
		Assert.Null(Current);
		Assert.False(drive.isPause);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1024, drive.uiCam.eventReceiverMask);

		ui.OpenPause();
		ui.OpenRanking();
		// ClosePopupAll also removes popups lower in the stack, such as pause.
		ui.ClosePopupAll();
		Assert.Null(Current);
		Assert.Null(ui.transform.FindChild("pause(Clone)"));
	}

	[Fact]
	public void HiddenJobSelectAndDailyBonusAreRemoved() {
		ui.OpenSelectType();
		ui.OpenDailyBonus();
		ui.OpenMessage("hi");
		// These two calls remove their popups even though a message lies above them, leaving only
		// the message to close.
		ui.CloseSelectJobPopup();
		ui.CloseDailyBonusPopup();
		Assert.Null(ui.transform.FindChild("select_job(Clone)"));
		Assert.Null(ui.transform.FindChild("daily_bonus(Clone)"));
		Current.GetComponent<Popup>().Close();
		Assert.Null(Current);
		Assert.Equal(1024, MainMask);
	}

	[Fact]
	public void TutorialArrowsArePlacedSkippedAndClosed() {
		ui.SetTutoArrow("a", new Vector3(1, 2, 0));
		// The repeat of "a" at the same place is ignored, giving three arrows. The true argument
		// mirrors b's arrow to x scale -1.
		ui.SetTutoArrow("a", new Vector3(1, 2, 0));
		ui.SetTutoArrow("b", new Vector3(3, 4, 0), true);
		ui.SetTutoArrow("c", new Vector3(5, 6, 0));
		PopupTutoArrow[] arrows = Arrows();
		Assert.Equal(3, arrows.Length);
		Assert.Equal(new Vector3(3, 4, 0), arrows[1].transform.localPosition);
		Assert.Equal(-1, arrows[1].arrow.localScale.x);
		Assert.Equal(1, arrows[0].arrow.localScale.x);
		// After index 0 goes, the list is [b, c]. Index 5 is out of range and does nothing, and
		// index 1 then removes c, leaving b.
		ui.CloseArrowIndex(0);
		ui.CloseArrowIndex(5);
		ui.CloseArrowIndex(1);
		arrows = Arrows();
		Assert.Single(arrows);
		Assert.Equal("b", arrows[0].label.text);
		ui.CloseTutoArrow();
		Assert.Null(Find("tuto_arrow(Clone)"));
	}

	[Fact]
	public void TitleReplacesTheCurrentPopupAndKeepsTheStack() {
		ui.OpenPause();
		ui.OpenRanking();
		// The title takes the place of ranking, becomes GameManager.title, and on close gives back
		// the pause beneath.
		ui.OpenTitle();
		Assert.Equal("title(Clone)", Current.name);
		Assert.Same(Current.GetComponent<TitleManager>(), GameManager.Instance.title);
		Assert.Null(Find("ranking(Clone)"));
		Current.GetComponent<Popup>().Close();
		Assert.Equal("pause(Clone)", Current.name);
	}
}
