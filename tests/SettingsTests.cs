/*
 * Tests the settings popup that UIManager opens over the main page built by GameTest. Each test
 * opens it, calls its handlers, then checks labels, check marks, GameManager state and the
 * PlayerPrefs keys written to playerprefs.txt. Some tests call Start again to rebuild the scene
 * over the same prefs file, so they show which values are saved. The file is deleted only in the
 * GameTest constructor, so saved state carries on within one test but not into the next.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest {
	/// <summary>
	/// Steps the player with zero elapsed time after opening, then reads the popup from the top of
	/// UIManager's stack.
	/// </summary>
	private PopupSettings OpenSettings() {
		ui.OpenSettings();
		Player.Run(0);
		return Current.GetComponent<PopupSettings>();
	}

	[Fact]
	public void OpenShowsTheSavedState() {
		PlayerPrefs.SetInt("SettingControl", (int)ControlType.PAD_RIGHT);
		PlayerPrefs.SetInt("SettingSensitive", 7);
		// The banner is switched off first, so the later check shows that opening settings turns
		// it on.
		GameManager.Instance.banner.SetActive(false);
		PopupSettings settings = OpenSettings();
		// Music and effects start unchecked and push starts checked for a new player.
		Assert.False(settings.bgmCheck.activeSelf);
		Assert.False(settings.effectCheck.activeSelf);
		Assert.True(settings.pushCheck.activeSelf);
		Assert.Equal("Ver.1.0.0", settings.versionLabel.text);
		Assert.Equal("Music", settings.bgmLabel.text);
		Assert.Equal("language_US", settings.languageSprite.spriteName);
		Assert.Equal("US", settings.flagSprite.spriteName);
		Assert.Equal("Pad right", settings.controlLabel.text);
		Assert.Equal("7", settings.sensiLabel.text);
		Assert.True(settings.googleLoginBtn.activeSelf);
		Assert.True(GameManager.Instance.banner.activeSelf);
		// The page dots and arrow buttons are only asserted after 0.1 s has run. PAD_RIGHT is the
		// right end of the scheme list, so its right arrow is hidden.
		Player.Run(0.1f);
		Assert.Equal("pagedots_select", settings.dotSprite3.spriteName);
		Assert.False(settings.btnRightObj.activeSelf);
		Assert.Equal(ControlType.PAD_RIGHT, GameManager.Instance.controlType);
	}

	[Fact]
	public void TogglesSaveAtOnceAndHoldAfterRestart() {
		PopupSettings settings = OpenSettings();
		settings.onBGM();
		settings.onEffect();
		settings.onPush();
		Assert.True(settings.bgmCheck.activeSelf);
		Assert.False(GameManager.Instance.bgmSource.mute);
		Start();
		settings = OpenSettings();
		Assert.True(settings.bgmCheck.activeSelf);
		Assert.True(settings.effectCheck.activeSelf);
		Assert.False(settings.pushCheck.activeSelf);
		Assert.False(GameManager.Instance.bgmSource.mute);
		// A new player starts muted (see StartTests), so the first onBGM unmutes and this second
		// one mutes again.
		settings.onBGM();
		Assert.True(GameManager.Instance.bgmSource.mute);
	}

	[Fact]
	public void ControlSchemeStepsAndIsSaved() {
		PopupSettings settings = OpenSettings();
		Player.Run(0.1f);
		settings.OnControlLeft();
		Assert.Equal(ControlType.TILTING, GameManager.Instance.controlType);
		Assert.False(settings.btnLeftObj.activeSelf);
		settings.onControlRight();
		Assert.Equal(ControlType.PAD_LEFT, GameManager.Instance.controlType);
		Assert.True(settings.btnLeftObj.activeSelf && settings.btnRightObj.activeSelf);
		Assert.Equal("Pad left", settings.controlLabel.text);
		Assert.Equal("pagedots_select", settings.dotSprite2.spriteName);
		settings.onControlRight();
		settings.onControlRight();
		Assert.Equal(ControlType.PAD_RIGHT, GameManager.Instance.controlType);
		Assert.False(settings.btnRightObj.activeSelf);
		Assert.Equal("Steer with the buttons.", settings.controlDescLabel.text);
	}

	[Fact]
	public void SensitivityStaysInRangeAndIsSavedOnClose() {
		PopupSettings settings = OpenSettings();
		for(int i = 0; i < 7; i++) {
			settings.OnSensiUp();
		}
		Assert.Equal("10", settings.sensiLabel.text);
		Assert.Equal(5, GameManager.Instance.GetTiltingSensitive());
		settings.Close();
		Assert.Equal(10, GameManager.Instance.GetTiltingSensitive());
		Assert.False(GameManager.Instance.banner.activeSelf);
		settings = OpenSettings();
		// Twelve lowerings from 10 would reach -2; the value stops at 1.
		for(int i = 0; i < 12; i++) {
			settings.OnSensiDown();
		}
		Assert.Equal(1, settings.currentSensi);
	}

	[Fact]
	public void LanguageCyclesAndIsUsedAtTheNextStart() {
		PopupSettings settings = OpenSettings();
		string[] sprites = { "ko_KR", "ja_JP", "language_ID", "language_US" };
		string[] music = { "배경음", "BGM", "Musik", "Music" };
		for(int i = 0; i < 4; i++) {
			settings.OnLanguage();
			Assert.Equal(sprites[i], settings.languageSprite.spriteName);
			Assert.Equal(music[i], settings.bgmLabel.text);
		}
		settings.OnLanguage();
		Assert.Equal((int)Locale.KR, PlayerPrefs.GetInt("SettingLocale"));
		Start();
		Assert.Equal("효과음", OpenSettings().effectLabel.text);
	}

	[Fact]
	public void FlagChooserSavesTheFlag() {
		PopupSettings settings = OpenSettings();
		settings.OnFlag();
		PopupSettingLocale chooser = Current.GetComponent<PopupSettingLocale>();
		Assert.False(settings.gameObject.activeSelf);
		chooser.OnPrev();
		Assert.Equal("ID", chooser.flagSprite.spriteName);
		chooser.OnNext();
		chooser.OnNext();
		chooser.OnConfirm();
		Assert.Equal((int)LocaleKey.KR, GameManager.Instance.playerData.flag);
		Assert.Equal((int)LocaleKey.KR, PlayerPrefs.GetInt("PlayerFlag"));
		Assert.Same(settings.gameObject, Current);
		Assert.Equal("KR", settings.flagSprite.spriteName);
	}

	[Fact]
	public void ContactOpensTheSupportPage() {
		// Console output is swapped for a StringWriter so the line printed by the
		// Application.OpenURL stub can be checked.
		TextWriter oldOut = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		OpenSettings().onMail();
		Console.SetOut(oldOut);
		Assert.Contains("OpenURL https://", output.ToString());
	}

	[Fact]
	public void GoogleLoginSignsInAndClosesTheLoading() {
		OpenSettings().GoogleLogin();
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.Null(Find("Loading_small(Clone)"));
		Assert.Equal(2048, ui.uiCam.eventReceiverMask);
		Current.GetComponent<Popup>().Close();
		Assert.False(OpenSettings().googleLoginBtn.activeSelf);
	}

	[Fact]
	public void TestResetAsksThenResetsThePlayer() {
		GameManager.Instance.UseCoin(400);
		GameManager.Instance.playerData.flag = 2;
		PopupSettings settings = OpenSettings();
		settings.TesetReset();
		Assert.Equal("really reset?", Text("messageLabel"));
		Current.GetComponent<PopupMessage>().OnCancel();
		Assert.Same(settings.gameObject, Current);
		Assert.Equal(600, GameManager.Instance.playerData.coin);
		settings.TesetReset();
		Current.GetComponent<PopupMessage>().OnOk();
		Assert.Null(Current);
		Assert.Equal(1000, GameManager.Instance.playerData.coin);
		Assert.Equal(0, GameManager.Instance.playerData.flag);
		Assert.Equal("1,000", Text("coinLabel"));
	}
}
