/*
 * Drives levels of the game through the Game and Host helpers and checks what the player sees and
 * hears: the goal screen, scoring and combos, lost lives, the level end, the game-over screen and
 * pause. Each test starts its own level with Play or PlayNow. It then advances time with Host.Step
 * or Host.Run and checks state right after, so every assert depends on the order of taps and the
 * seconds already run. Sounds and ad calls are found as text in Game.Output.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Casts frame p_nFrame of the manager to FrameTxtImg; a frame of another type at that index
	/// makes the cast throw InvalidCastException.
	/// </summary>
	static FrameTxtImg Frame(Frame2dManager p_Manager, int p_nFrame) { return (FrameTxtImg)p_Manager.m_Frames[p_nFrame]; }

	[Fact]
	public void GoalShowListsTheFruitsAndClosesOnALateTapOrOnItsOwn()
	{
		Game.Play(LevelController.eMode.Normal, 1);
		GoalShow l_Goal = Game.Find<GoalShow>();
		Host.Step();
		// Level 1 shows three fruit pictures in frames 1 to 3, and frame 4 is left with an empty
		// texture name.
		Assert.Equal(new[] { "Goal/Mela", "Goal/Arancia", "Goal/Pera", "" },
			new[] { Frame(l_Goal, 1).m_sTexture, Frame(l_Goal, 2).m_sTexture, Frame(l_Goal, 3).m_sTexture, Frame(l_Goal, 4).m_sTexture });
		Assert.NotNull(Host.Draws.Find(d => d.Background == "Pera"));
		Assert.Equal("2", Game.Draw("2").Text);
		// A tap right after the goal opens is ignored and the screen stays up; only a tap after
		// 1.3 s closes it.
		Host.Tap(240, 650);
		Assert.True(l_Goal.enabled);
		Host.Run(1.3f);
		Host.Tap(240, 650);
		Assert.False(l_Goal.enabled);
		// The pattern accepts either the Game1 or the Game2 sound.
		Assert.Matches("sound Game[12]", Game.Output());

		// Without a tap the goal closes itself: it is still open at 2.8 s and closed by 3.1 s.
		Game.Play(LevelController.eMode.Normal, 0);
		Host.Run(2.8f);
		// Takes the GoalShow of the restarted level and asserts it exists through
		// UnityEngine.Object's implicit bool conversion.
		Assert.True(l_Goal = Game.Find<GoalShow>());
		Assert.True(l_Goal.enabled);
		Host.Run(0.3f);
		Assert.False(l_Goal.enabled);
	}

	[Fact]
	public void RightFruitScoresFillsTheJuiceAndLeavesItsStain()
	{
		Game.PlayNow(LevelController.eMode.Normal, 0);
		ScoreManager l_Score = Game.Find<ScoreManager>();
		Fruit l_Mela = Game.Spawn(Fruit.eType.Mela);
		Game.Tap(l_Mela);
		// After one right fruit the score is 10 and the percent text reads 10%.
		Assert.Equal(10, l_Score.Score1);
		Assert.Equal("10%", l_Score.m_TextPercent.text);
		Assert.True(l_Mela.m_Sotto.renderer.enabled);
		Assert.Equal(1, Game.Count("FxHitSopra(Clone)"));
		Assert.Equal("10", Game.Find<TextMesh>(t => t.name == "ScoreText").text);
		// A second right fruit in a row adds 20, not 10, because the combo doubles it: 10 + 20 =
		// 30, and the x2 combo skin shows.
		Game.Tap(Game.Spawn(Fruit.eType.Mela));
		Assert.Equal(30, l_Score.Score1);
		Assert.True(l_Score.m_SkinCombo.renderer.enabled);
		Assert.Equal("Combo_x2", l_Score.m_SkinCombo.renderer.material.mainTexture.name);
		// After 3.5 s the fruit's upper part is gone and every hit and score effect has been
		// removed, but the lower part stays drawn.
		Host.Run(3.5f);
		Assert.True(l_Mela.m_Sopra == null);
		Assert.True(l_Mela.m_Sotto.renderer.enabled);
		Assert.Equal(0, Game.Count("FxHitSopra(Clone)") + Game.Count("FxScore(Clone)") + Game.Count("FxHitSotto(Clone)"));
	}

	[Fact]
	public void BurstOrWrongFruitCostsALifeAndTheBlackAppleAllOfThem()
	{
		Game.PlayNow(LevelController.eMode.Normal, 0);
		Fruit l_Mela = Game.Spawn(Fruit.eType.Mela);
		int l_nBefore = Game.Lives();
		// Saves the lives before each step while the fruit is alive, so the assert compares the
		// count from just before the burst with the count just after it.
		while(l_Mela.State == TableObject.eState.Alive)
		{
			l_nBefore = Game.Lives();
			Host.Step();
		}
		Assert.Equal(l_nBefore - 1, Game.Lives());
		Assert.NotEqual(0, Game.Count("FxExplode(Clone)"));
		Assert.NotEqual(0, Game.Count("FxMacchia(Clone)"));

		l_nBefore = Game.Lives();
		// In level 0 a Pera is the wrong fruit: tapping it costs one life and plays the wrong-hit
		// effect.
		Game.Tap(Game.Spawn(Fruit.eType.Pera));
		Assert.Equal(l_nBefore - 1, Game.Lives());
		Assert.Equal(1, Game.Count("FxHitWrong(Clone)"));

		// A MelaNera takes the lives straight to zero, whatever count was left, and the game-over
		// sound plays.
		Game.Tap(Game.Spawn(Fruit.eType.MelaNera));
		Assert.Equal(0, Game.Lives());
		Assert.Contains("sound GameOver", Game.Output());
	}

	[Fact]
	public void GoalReachedShowsTheLevelEndAndNextPlaysTheFollowingLevel()
	{
		LevelController l_Game = Game.PlayNow(LevelController.eMode.Normal, 0);
		// Resets progress so the level clear can be seen to raise LevelReached from 0 to 1.
		PlayerPrefs.SetInt("LevelReached", 0);
		// Ten right taps in level 0 reach its goal.
		for(int i = 0; i < 10; i++)
			Game.Tap(Game.Spawn(Fruit.eType.Mela));
		string l_sOut = Game.Output();
		Assert.Contains("sound LevelClear", l_sOut);
		Assert.Contains("Chartboost.CBBinding.showInterstitial", l_sOut);
		Host.Step();
		// This Next tap comes too early and the end screen stays up; after 0.8 s Next starts the
		// following level, whose goal shows 2.
		Game.TapButton("Next");
		Assert.True(l_Game.m_ScreenEndLevel.enabled);
		Host.Run(0.8f);
		Game.TapButton("Next");
		Host.Step();
		Assert.True(Game.Find<GoalShow>().enabled);
		Assert.Equal("2", Game.Draw("2").Text);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelReached"));
	}

	[Fact]
	public void NoLivesLeftShowsTheEndScreenWhoseButtonsWaitThenWork()
	{
		LevelController l_Game = Game.PlayNow(LevelController.eMode.Normal, 0);
		Game.Tap(Game.Spawn(Fruit.eType.MelaNera));
		// The end screen appears between 0.3 s and 0.5 s after the last life goes.
		Host.Run(0.3f);
		Assert.False(l_Game.m_ScreenEnd.enabled);
		Host.Run(0.2f);
		Assert.True(l_Game.m_ScreenEnd.enabled);
		Assert.NotNull(Game.Draw("Facebook"));
		Assert.NotNull(Game.Draw("Menu"));
		// Restart does nothing while the buttons still wait; 0.2 s later it restarts the level
		// with a zero score and shows the goal screen.
		Game.TapButton("Restart");
		Assert.False(Game.Find<GoalShow>().enabled);
		Host.Run(0.2f);
		Game.TapButton("Restart");
		Assert.True(Game.Find<GoalShow>().enabled);
		Assert.Equal(0, Game.Find<ScoreManager>().Score1);

		// 3.1 s lets the goal screen close on its own before the next fruit is spawned.
		Host.Run(3.1f);
		Game.Tap(Game.Spawn(Fruit.eType.MelaNera));
		Host.Run(1);
		Game.TapButton("Menu");
		Host.Run(2);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PauseStopsTheGameUntilContinueAndQuitGoesToTheMenu()
	{
		LevelController l_Game = Game.PlayNow(LevelController.eMode.Normal, 0);
		// Pausing sets Time.timeScale to 0 and stops the music source, so a fruit spawned during 5
		// s of pause never bursts.
		Game.Tap(l_Game.m_PauseBtn);
		Assert.Equal(0, Time.timeScale);
		Assert.False(Sounds.Source.isPlaying);
		Fruit l_Fruit = Game.Spawn(Fruit.eType.Mela);
		Host.Run(5);
		Assert.Equal(TableObject.eState.Alive, l_Fruit.State);
		Game.TapButton("Continue");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Sounds.Source.isPlaying);
		Assert.False(l_Game.m_ScreenPause.enabled);

		// Pause and resume also work as commands sent through Game.Do instead of a button.
		Game.Do("pause");
		Assert.Equal(0, Time.timeScale);
		Game.Do("resume");
		Host.Step();
		// Quit loads the Menu scene and puts timeScale back to 1, and the output then shows the ad
		// refresh call.
		Game.TapButton("Quit");
		Host.Run(2);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("AdMobAndroid.refreshAd", Game.Output());
	}
}
