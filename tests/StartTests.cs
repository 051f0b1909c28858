/*
 * Runs Program.Main with the console's input and output replaced by strings. Empty input only
 * prints the main page and the manager objects; each input line of the form "object method" is a
 * tap. The tests check the printed screen, error lines for bad taps, and how the UIManager and its
 * muted BGM are set up.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest {
	private static string RunExample(string input) {
		TextReader oldIn = Console.In;
		TextWriter oldOut = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetIn(new StringReader(input));
		Console.SetOut(output);
		try {
			// The GameTest constructor has already loaded the main page, so the player is unloaded
			// before Main builds it again.
			Player.Unload();
			Program.Main();
		} finally {
			Console.SetIn(oldIn);
			Console.SetOut(oldOut);
		}
		return output.ToString();
	}

	[Fact]
	public void StartPrintsMainPageAndManagers() {
		string screen = RunExample("");
		Assert.Contains("main(Clone)", screen);
		Assert.Contains("coinLabel  UILabel \"1,000\"", screen);
		Assert.Contains("keyLabel  UILabel \"5/5\"", screen);
		Assert.Contains("UIManager\n  uiCam  UICamera", screen);
		Assert.Contains("playServiceTexture  UITexture alpha=1", screen);
		Assert.Contains("GameManager\n  bgmSource  AudioSource bgm_0", screen);
		Assert.Contains("  banner", screen);
	}

	[Fact]
	public void TypedTapErrorIsPrintedAndTheNextTapWorks() {
		string screen = RunExample("nowhere OpenSettings\nUIManager NoSuchMethod\nUIManager OpenSettings\n");
		// A tap on a missing object or a missing method prints an error and input goes on, so the
		// third line still opens settings.
		Assert.Contains("no active object nowhere", screen);
		Assert.Contains("no method NoSuchMethod on UIManager", screen);
		Assert.Contains("  settings(Clone)", screen);
	}

	[Fact]
	public void UIManagerIsMadeOnceFromItsPrefabAndPlaysMutedBGM() {
		Assert.Equal("UIManager", ui.name);
		Assert.Same(ui, UIManager.Instance);
		AudioSource bgm = GameManager.Instance.bgmSource;
		Assert.True(bgm.isPlaying);
		Assert.StartsWith("bgm_0", bgm.clip.name);
		// A new player's BGM plays bgm_0 muted; saving SettingBGM=1 and rebuilding unmutes it.
		Assert.True(bgm.mute);
		PlayerPrefs.SetInt("SettingBGM", 1);
		Start();
		Assert.False(GameManager.Instance.bgmSource.mute);
	}
}
