/*
 * Tests of achievements and missions, run in the game that all tests share. Some tests play real
 * levels and tap spawned fruits. Others force saved values into the AchievementFactory through
 * Game.Achievements. One starts the player as a separate process to check a restart. Because the
 * game is shared, values set by one test stay for the next until they are set again. The last test
 * resets the defaults and returns to the menu.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class AchievementTests
{
	[Fact]
	public void PlayingReachesAchievementsThenMissionsAndSavesThem()
	{
		// With no values every item is initialised from an empty string, its default.
		// LevelStart(0) then works out the current mission, which starts at 1.
		AchievementFactory l_Factory = Game.Achievements();
		Assert.Equal(1, l_Factory.m_nMissionCurrent);
		MainGame l_Main = Game.Find<MainGame>();
		Game.PlayNow(LevelController.eMode.Normal, 0);
		// Nine apples leave the first item one short at "9/10" with no Achievement sound printed
		// yet. The tenth apple completes it.
		for(int i = 0; i < 9; i++)
			Game.Tap(Game.Spawn(Fruit.eType.Mela));
		Assert.Equal("9/10", l_Factory.m_Items[0].Value);
		Assert.DoesNotContain("sound Achievement", Game.Output());
		Game.Tap(Game.Spawn(Fruit.eType.Mela));
		Assert.Contains("sound Achievement", Game.Output());
		// PlayNow goes through the menu and reloads the Game scene, so MainGame is looked up again
		// in the scene now in play.
		l_Main = Game.Find<MainGame>();
		Assert.Equal("Preview1_1", l_Main.m_SkinAchievement.renderer.material.mainTexture.name);
		Assert.True(l_Main.m_TweenAchievement.renderer.enabled);
		string l_sSave = PlayerPrefs.GetString("Achievements");
		Assert.True(CryptoMd5.HashCheck(l_sSave, "sostituto"));
		Assert.StartsWith("10/10;NO;0/2;", CryptoMd5.HashStrip(l_sSave));
		// Four seconds later the achievement tween is hidden again.
		Host.Run(4);
		Assert.False(l_Main.m_TweenAchievement.renderer.enabled);

		// The same three fruits leave item 1 at "NO" in Blitz. In Normal level 1, preceded by a
		// Banana, they turn it to "OK".
		Game.PlayNow(LevelController.eMode.Blitz, 0);
		foreach(Fruit.eType l_Type in new[] { Fruit.eType.Mela, Fruit.eType.Pera, Fruit.eType.Arancia })
			Game.Tap(Game.Spawn(l_Type));
		Assert.Equal("NO", l_Factory.m_Items[1].Value);
		Game.PlayNow(LevelController.eMode.Normal, 1);
		foreach(Fruit.eType l_Type in new[] { Fruit.eType.Banana, Fruit.eType.Mela, Fruit.eType.Pera, Fruit.eType.Arancia })
			Game.Tap(Game.Spawn(l_Type));
		Assert.Equal("OK", l_Factory.m_Items[1].Value);

		// Starting level 2 raises item 2 to "1/2" and shows the level tween. A MelaNera tap then
		// moves the current mission from 1 to 2.
		Game.PlayNow(LevelController.eMode.Normal, 2);
		Assert.Equal("1/2", l_Factory.m_Items[2].Value);
		Assert.True(Game.Find<MainGame>().m_TweenLevel.renderer.enabled);
		Game.Tap(Game.Spawn(Fruit.eType.MelaNera));
		Assert.Equal(2, l_Factory.m_nMissionCurrent);
	}

	[Fact]
	public void SavedAchievementsSurviveARestart()
	{
		// The prefs file takes one tab-separated line per key: the key, the hash and then the
		// values. The first three values finish mission 1.
		string l_sPrefs = Path.Combine(Game.Dir, "achievements.txt");
		string l_sData = "10/10;OK;1/2;NO;0/20;0/4;";
		File.WriteAllText(l_sPrefs, "Achievements\t" + CryptoMd5.HashCreate(l_sData, "sostituto") + l_sData + "\n");
		// The player process waits 3 seconds, taps, waits, and then prints its screen. The "Banana
		// split" button only shows if the saved values were read back at start.
		string l_sOut = Game.Run("--prefs " + l_sPrefs, "wait 3", "tap 324 547", "wait 0.1", "screen");
		Assert.Contains("gui Button 72,101,336,58 \"Banana split\"", l_sOut);
	}

	[Fact]
	public void AchievementsScreenTurnsPagesLocksAndCrowns()
	{
		// Mission 1 is done and mission 2 is partly done, so the screen opens on the "Banana
		// split" page.
		Game.Achievements("10/10", "OK", "1/2", "OK", "3/20");
		Game.ToMenu();
		Game.TapButton("Achievements");
		Host.Step();
		Assert.NotNull(Game.Draw("Banana split"));
		// Frames 3 to 6 of this page show the three recipe pictures and a Corona. No Share button
		// is drawn here.
		Assert.Equal(new[] { "Recipe2_1", "Recipe2_2", "Recipe2_3", "Corona" }, Backgrounds(3, 4, 5, 6));
		Assert.Null(Game.Draw("Share"));
		// One page back is "The apple picker". It is the first page, so it has no "<", but it does
		// have Share, and all three of its frames show Corona.
		Game.TapButton("<");
		Host.Step();
		Assert.NotNull(Game.Draw("The apple picker"));
		Assert.Null(Game.Draw("<"));
		Assert.NotNull(Game.Draw("Share"));
		Assert.Equal(new[] { "Corona", "Corona", "Corona" }, Backgrounds(6, 7, 8));
		Game.TapButton(">");
		Host.Step();
		Game.TapButton(">");
		Host.Step();
		// Two pages on from "Banana split" the three frames show the locked picture.
		Assert.Equal(new[] { "Obiettivi_Locked", "Obiettivi_Locked", "Obiettivi_Locked" }, Backgrounds(3, 4, 5));
		Game.TapButton(">");
		Host.Step();
		// One more page reaches "Master chef", which has no ">" and so is the last page.
		Assert.NotNull(Game.Draw("Master chef"));
		Assert.Null(Game.Draw(">"));
		Game.TapButton("Back");
	}

	/// <summary>
	/// Reads, for each given index into AchievementsShow.m_Frames, the name of that frame's normal
	/// background, or null when it has none. Each index must hold a FrameTxtImg or the cast throws.
	/// </summary>
	static string[] Backgrounds(params int[] p_nFrames)
	{
		AchievementsShow l_Show = Game.Find<AchievementsShow>();
		return System.Array.ConvertAll(p_nFrames, n => { Texture2D t = ((FrameTxtImg)l_Show.m_Frames[n]).m_Style.normal.background; return t == null ? null : t.name; });
	}

	[Fact]
	public void GalleryShowsTheArtOfFinishedMissionsAndFadesItsButtons()
	{
		Game.Achievements("10/10", "OK", "1/2");
		Game.ToMenu();
		Game.TapButton("Achievements");
		Host.Step();
		Game.TapButton("<");
		Host.Step();
		// Tapping a finished mission's title opens the gallery on its art. The next page shows the
		// locked art and still draws its title as text.
		Game.TapButton("The apple picker");
		Host.Step();
		Assert.NotNull(Host.Draws.Find(d => d.Background == "Art1"));
		Game.TapButton(">");
		Host.Step();
		Assert.NotNull(Host.Draws.Find(d => d.Background == "ArtLocked"));
		Assert.Equal("Banana split", Game.Draw("Banana split").Text);
		Game.TapButton(">");
		Host.Step();
		Game.TapButton(">");
		Host.Step();
		// On the last page "<" is still a button while ">" is drawn as a label.
		Assert.Equal(new[] { "Button", "Label" }, new[] { Game.Draw("<").Kind, Game.Draw(">").Kind });
		// After 4.1 seconds with no tap the title button fades to a label. A tap anywhere on the
		// screen brings it back as a button.
		Host.Run(4.1f);
		Assert.Equal("Label", Game.Draw("Master chef").Kind);
		Host.Tap(240, 300);
		Host.Step();
		Assert.Equal("Button", Game.Draw("Master chef").Kind);
		// Tapping the title closes the gallery by disabling it, and the screen then draws "4".
		Game.TapButton("Master chef");
		Host.Step();
		Assert.False(Game.Find<Gallery>().enabled);
		Assert.Equal("4", Game.Draw("4").Text);
		Game.TapButton("Back");
	}

	[Fact]
	public void BragPostsTheScoreOrTheMissionThenLetsTheCallerGoOn()
	{
		// A scoring apple followed by a MelaNera leads, after a second, to a screen with a
		// Facebook button. Its caption reports the 10 points and level 1.
		Game.PlayNow(LevelController.eMode.Normal, 0);
		Game.Tap(Game.Spawn(Fruit.eType.Mela));
		Game.Tap(Game.Spawn(Fruit.eType.MelaNera));
		Host.Run(1);
		Game.TapButton("Facebook");
		Host.Step();
		Assert.Contains("caption=I made 10 points and reached level 1 in Fruits!", Game.Output());
		// The "Connecting to Facebook..." message is up at 1.8 seconds. After 2.5 more seconds the
		// game is back in the Menu scene.
		Host.Run(1.8f);
		Assert.NotNull(Game.Draw("Connecting to Facebook..."));
		Host.Run(2.5f);
		Assert.Equal("Menu", Application.loadedLevelName);

		Game.Achievements("10/10", "OK", "1/2");
		Game.ToMenu();
		// With no user id and logged out, Share shows "Facebook is not available".
		FacebookAndroid.UserId = string.Empty;
		FacebookAndroid.logout();
		Game.TapButton("Achievements");
		Host.Step();
		Game.TapButton("<");
		Host.Step();
		Game.TapButton("Share");
		Host.Step();
		Assert.NotNull(Game.Draw("Facebook is not available"));
		// Once a user id is set, within two seconds the message is gone and the menu's Normal
		// button is back.
		FacebookAndroid.UserId = "1000";
		Host.Run(2);
		Assert.Null(Game.Draw("Facebook is not available"));
		Assert.NotNull(Game.Draw("Normal"));
		Game.TapButton("Achievements");
		Host.Step();
		Game.TapButton("<");
		Host.Step();
		Game.TapButton("Share");
		// Share from the finished mission 1 posts the mission caption. The game is back at the
		// menu after 2.1 seconds.
		Assert.Contains("caption=I completed mission 1 in Fruits!", Game.Output());
		Host.Run(2.1f);
		Assert.NotNull(Game.Draw("Normal"));
	}

	[Fact]
	public void EachKindKeepsItsValueAndResetsAtALevelEnd()
	{
		// Each kind is tested on its own, on a bare GameObject, outside the achievement factory.
		Game.Init();
		GameObject l_Go = new GameObject("Kinds");
		AchievementHitNumberTimes l_Hits = l_Go.AddComponent<AchievementHitNumberTimes>();
		AchievementHitNumberTimes l_Cumulative = l_Go.AddComponent<AchievementHitNumberTimes>();
		l_Cumulative.m_bCumulative = true;
		AchievementCombo l_Combo = l_Go.AddComponent<AchievementCombo>();
		l_Combo.m_Combo = new[] { Fruit.eType.Mela, Fruit.eType.Pera };
		AchievementScore l_Score = l_Go.AddComponent<AchievementScore>();
		l_Score.m_nScoreRequired = 30;
		AchievementLevel l_Level = l_Go.AddComponent<AchievementLevel>();
		// Only the cumulative counter keeps a saved "3/5"; the plain counter starts again at
		// "0/5".
		l_Hits.Init("3/5");
		l_Cumulative.Init("3/5");
		// "maybe" is not taken as a combo value; after m_sDefault is set to "NO", the same Init
		// gives "NO".
		l_Combo.Init("maybe");
		l_Combo.m_sDefault = "NO";
		l_Combo.Init("maybe");
		l_Score.Init("OK");
		l_Level.Init("1/4");
		// Score keeps "OK" and Level keeps "1/4" as given.
		Assert.Equal(new[] { "0/5", "3/5", "NO", "OK", "1/4" }, new[] { l_Hits.Value, l_Cumulative.Value, l_Combo.Value, l_Score.Value, l_Level.Value });

		Fruit l_Mela = l_Go.AddComponent<Fruit>();
		l_Mela.m_nScore = 20;
		Fruit l_Pera = new GameObject("Pera").AddComponent<Fruit>();
		l_Pera.m_Type = Fruit.eType.Pera;
		// Score is set back to "NO" so the loop can test whether 20 points reach the 30 required.
		l_Score.Init("NO");
		// Each kind sees a level start, a hit on the 20-point fruit, a lost level end, and then a
		// hit on the pear.
		foreach(Achievement l_Achi in new Achievement[] { l_Hits, l_Cumulative, l_Combo, l_Score })
		{
			l_Achi.LevelStart(0);
			l_Achi.HitResult(l_Mela);
			l_Achi.LevelOver(false);
			l_Achi.HitResult(l_Pera);
		}
		// The plain counter is back to "0/5" at the level end. The cumulative counter kept the one
		// hit and reads "4/5". The combo is not completed, and 20 points stay below 30.
		Assert.Equal(new[] { "0/5", "4/5", "NO", "NO" }, new[] { l_Hits.Value, l_Cumulative.Value, l_Combo.Value, l_Score.Value });
		// Hitting the two fruits in the combo's order turns it to "OK". A second 20-point hit
		// still leaves Score at "NO".
		l_Combo.HitResult(l_Mela);
		l_Combo.HitResult(l_Pera);
		l_Score.HitResult(l_Mela);
		Assert.Equal(new[] { "OK", "NO" }, new[] { l_Combo.Value, l_Score.Value });
		// Set to apply only in Blitz, the Level item ignores LevelStart(5) and keeps "1/4".
		l_Level.m_Applicable = Achievement.eApplicable.Blitz;
		l_Level.LevelStart(5);
		Assert.Equal("1/4", l_Level.Value);
		Object.Destroy(l_Go);
		Object.Destroy(l_Pera.gameObject);
		Host.Step();
	}

	[Fact]
	public void CurrentMissionIsTheFirstUnfinishedOneAndNoneOnceAllAreDone()
	{
		// The current mission is the first unfinished one: item 1 at "NO" keeps mission 1 current.
		// There are 4 missions in all.
		AchievementFactory l_Factory = Game.Achievements("10/10", "NO", "1/2", "OK");
		Assert.Equal(new[] { 1, 4 }, new[] { l_Factory.m_nMissionCurrent, l_Factory.m_nMissionMax });
		// With all twelve items finished there is no current mission, and the value is -1.
		l_Factory = Game.Achievements("10/10", "OK", "1/2", "OK", "20/20", "1/4", "30/30", "OK", "OK", "1/6", "50/50", "OK");
		Assert.Equal(-1, l_Factory.m_nMissionCurrent);
		// Defaults are restored and the game goes back to the menu for the tests that follow.
		Game.Achievements();
		Game.ToMenu();
	}
}
