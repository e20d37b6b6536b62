/*
 * Drives the game through Game.Run with command-line options and a script of commands, then checks
 * the text output and the prefs file. The tests cover the startup sequence with ads, quitting,
 * language fallback and screen-size layouts.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheMenuBehindTheLoadingScreenAndEscapeQuits()
	{
		string l_sPrefs = Path.Combine(Game.Dir, "start.txt");
		// A first run that only quits, so the checked run is the second start on the same prefs
		// file, and PopupPledge2 is expected to read 2.
		Game.Run("--prefs " + l_sPrefs, "quit");
		// "tap 100", "wait x", "key" and "key Foo" are expected to be reported as bad commands in
		// order, while the rest of the script still runs.
		string l_sOut = Game.Run("--prefs " + l_sPrefs, "wait 0.3", "screen", "wait 3", "screen", "tap 100", "wait x", "key", "key Foo", "key Escape", "screen");
		Assert.Contains("bad command: tap 100\nbad command: wait x\nbad command: key\nbad command: key Foo\n", l_sOut);
		Assert.Contains("PopupPledge2\t2", File.ReadAllText(l_sPrefs));
		Assert.Contains("AdMobAndroid.createBanner BANNER BottomCenter\n", l_sOut);
		Assert.Contains("Chartboost.CBBinding.init\n", l_sOut);
		// The first "Normal" text marks where the menu appears. The loading label must show up
		// before it and never after.
		int l_nMenu = l_sOut.IndexOf("\"Normal\"");
		Assert.Contains("gui Label 0,0,480,720 \"Loading...\" bg=Loading", l_sOut.Substring(0, l_nMenu));
		Assert.DoesNotContain("\"Loading...\"", l_sOut.Substring(l_nMenu));
		Assert.Contains("gui Label 48,72,384,576 \"Chartboost.CBBinding.init\\n", l_sOut);
		// Escape is expected to end the run with the banner being destroyed as the last line of
		// output.
		Assert.EndsWith("AdMobAndroid.destroyBanner\n", l_sOut);
	}

	[Fact]
	public void LanguageShowsItsTextsOrTheDefaultOnes()
	{
		string l_sIt = Game.Run("--lang it", "wait 3", "screen");
		Assert.Contains("\"Normale\"", l_sIt);
		Assert.Contains("\"Sopravvivenza\"", l_sIt);
		string l_sDe = Game.Run("--lang de", "wait 3", "screen");
		// "de" has no texts of its own, so the language is logged but the English labels show,
		// without any error.
		Assert.Contains("AppLang = <de>", l_sDe);
		Assert.Contains("\"Survival\"", l_sDe);
		Assert.DoesNotContain("error", l_sDe);
	}

	[Fact]
	public void SmallScreenTakesTheLowResolutionFontsAndArt()
	{
		string l_sSmall = Game.Run("--screen 320x480", "wait 3", "screen");
		// Against the default 480-wide layout, the x 96 and width 288 shrink to two thirds here,
		// 64 and 192, with the low-resolution font.
		Assert.Contains("gui Button 64,106,192,38 \"Normal\" bg=BtnNormal font=FontLoRes", l_sSmall);
		Assert.Contains("font=FontLoRes", l_sSmall.Substring(l_sSmall.IndexOf("gui Label 32,48")));
		string l_sDefault = Game.Run(string.Empty, "wait 3", "screen");
		Assert.Contains("gui Button 96,158,288,58 \"Normal\" bg=BtnNormal font=FontDefault", l_sDefault);
		string l_sTall = Game.Run("--screen 480x800", "wait 3", "screen");
		// The taller screen keeps the default x and width, but the button sits lower and is
		// thinner.
		Assert.Contains("gui Button 96,201,288,52 \"Normal\" bg=BtnNormal", l_sTall);
	}
}
