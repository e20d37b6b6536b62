/*
 * Plays the Survival, Vs and Blitz modes and unit-tests two parts they rely on, FruitSpawner and
 * Timer. The mode tests check each mode's scoring: Survival counts fruits, Vs splits points
 * between two players and counts games won, and Blitz multiplies scores with a combo. FruitSpawner
 * gets its level and fruit data from lines parsed by LevelData and is driven in fixed 0.01 s
 * slices. Timer is built on a bare object to check its texts and threshold events.
 */
using UnityEngine;
using Xunit;

public class ModeTests
{
	[Fact]
	public void SurvivalCountsEveryFruitUntilTheLastLife()
	{
		LevelController l_Game = Game.Play(LevelController.eMode.Survival, 0);
		ScoreManager l_Score = Game.Find<ScoreManager>();
		// Survival opens with no goal screen.
		Assert.False(Game.Find<GoalShow>().enabled);
		Assert.Equal("Survival_Fruits", l_Score.m_SkinNome1.renderer.material.mainTexture.name);
		Game.Tap(Game.Spawn(Fruit.eType.Banana));
		Game.Tap(Game.Spawn(Fruit.eType.Fragola));
		// In Survival each fruit counts one, padded to five digits, so two fruits read 00002.
		Assert.Equal("00002", l_Score.m_TextScore1.text);
		Assert.Equal(3, Game.Lives());
		Game.Tap(Game.Spawn(Fruit.eType.MelaNera));
		Assert.Equal(0, Game.Lives());
		Host.Run(0.6f);
		Assert.True(l_Game.m_ScreenEnd.enabled);
	}

	[Fact]
	public void VsScoresForTwoPlayersAndCountsTheGamesWon()
	{
		LevelController l_Game = Game.Play(LevelController.eMode.Vs, 0);
		ScoreManager l_Score = Game.Find<ScoreManager>();
		Host.Step();
		Assert.NotNull(Host.Draws.Find(d => d.Background == "BollinoPL1"));
		Assert.Null(Game.Draw("Level"));
		// 3.1 s after the start, the Vs timer reads between 28 and 30.
		Host.Run(3.1f);
		Assert.InRange(Game.Find<Timer>().RemainingTime, 28, 30);
		// Here a Kind(true) fruit scores for the second player when tapped, and a Kind(false)
		// fruit scores for the first.
		Game.Tap(Game.Spawn(Game.Kind(true)));
		Assert.Equal(new[] { 0, 1 }, new[] { l_Score.Score1, l_Score.Score2 });
		Game.Tap(Game.Spawn(Game.Kind(false)));
		Assert.Equal(new[] { 1, 1 }, new[] { l_Score.Score1, l_Score.Score2 });
		for(int i = 0; i < 8; i++)
			Game.Tap(Game.Spawn(Game.Kind(true)));
		// Eight more points for the second player and then running out the clock end one game,
		// which one side wins, so the games won add up to 1.
		Host.Run(30);
		Assert.Contains("sound VsResult", Game.Output());
		Assert.Equal(1, l_Score.Games1 + l_Score.Games2);
		Assert.Equal(l_Score.Games1.ToString(), ((FrameTxtImg)l_Game.m_ScreenEndVs.m_Frames[4]).m_Text);
		Assert.Equal(l_Score.Games2.ToString(), ((FrameTxtImg)l_Game.m_ScreenEndVs.m_Frames[5]).m_Text);
		Host.Run(0.8f);
		Game.TapButton("Restart");
		// Restart keeps the games won; going back to the menu clears them.
		Assert.Equal(1, l_Score.Games1 + l_Score.Games2);
		Host.Run(3.1f);
		// Set(1) cuts the second game short.
		Game.Find<Timer>().Set(1);
		Host.Run(1.8f);
		Game.TapButton("Menu");
		Assert.Equal(0, l_Score.Games1 + l_Score.Games2);
		Host.Run(2);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void BlitzPlaysAgainstTheClockWithCombos()
	{
		LevelController l_Game = Game.Play(LevelController.eMode.Blitz, 0);
		ScoreManager l_Score = Game.Find<ScoreManager>();
		Assert.InRange(Game.Find<Timer>().RemainingTime, 58, 60);
		Fruit.eType l_Right = Game.Kind(true);
		// The template's m_nScore for this fruit type is the base score of one fruit.
		int l_nBase = l_Game.m_Builder.m_FruitTemplates[(int)l_Right].m_nScore;
		for(int i = 1; i <= 7; i++)
		{
			int l_nBefore = l_Score.Score1;
			Game.Tap(Game.Spawn(l_Right));
			// The combo multiplies the base by the streak length, capped at 6, so taps 1 to 7 add
			// 1, 2, 3, 4, 5, 6 and 6 times the base.
			Assert.Equal(l_nBase * Mathf.Min(i, 6), l_Score.Score1 - l_nBefore);
		}
		Assert.NotNull(Game.Find<TextMesh>(t => t.name == "ScoreText" && t.text == (l_nBase * 6).ToString()));
		Assert.Equal("Combo_x6", l_Score.m_SkinCombo.renderer.material.mainTexture.name);
		Game.Output();
		while(Game.Find<Timer>().RemainingTime > 10)
			Host.Step();
		// Reaching 10 seconds left plays the hurry sound.
		Assert.Contains("sound Hurry", Game.Output());
		Host.Run(12);
		Assert.True(l_Game.m_ScreenEnd.enabled);
		Assert.Contains("sound GameOver", Game.Output());
	}

	[Fact]
	public void VsBurstScoresForTheOtherSide()
	{
		Game.Play(LevelController.eMode.Vs, 0);
		ScoreManager l_Score = Game.Find<ScoreManager>();
		Host.Run(3.1f);
		Fruit l_Right = Game.Spawn(Game.Kind(true));
		Fruit l_Wrong = Game.Spawn(Game.Kind(false));
		int l_nScore1 = l_Score.Score1, l_nScore2 = l_Score.Score2;
		// Records which fruits are alive before each step. If the right kind bursts during the
		// step, the first player gains one point; if the wrong kind bursts, the second player
		// does. A burst scores for the side that would not have scored from a tap.
		while(l_Right.State == TableObject.eState.Alive || l_Wrong.State == TableObject.eState.Alive)
		{
			bool l_bRight = l_Right.State == TableObject.eState.Alive, l_bWrong = l_Wrong.State == TableObject.eState.Alive;
			l_nScore1 = l_Score.Score1; l_nScore2 = l_Score.Score2;
			Host.Step();
			if(l_bRight && l_Right.State != TableObject.eState.Alive)
				Assert.Equal(l_nScore1 + 1, l_Score.Score1);
			if(l_bWrong && l_Wrong.State != TableObject.eState.Alive)
				Assert.Equal(l_nScore2 + 1, l_Score.Score2);
		}
		Game.ToMenu();
	}

	[Fact]
	public void SurvivalSpeedsUpEveryTenFruits()
	{
		LevelData l_Data = new LevelData();
		// The asserts below read back what these lines set: explode time 4, time between waves 2
		// and spawn time 1.
		l_Data.FromFileLevelStudy("S\t0\t1\t1\t2\t4");
		l_Data.FromFileFruitStudy("\t0\t1\tTrue");
		FruitSpawner l_Spawner = new FruitSpawner();
		l_Spawner.Init(l_Data, LevelController.eMode.Survival);
		int l_nFruits = 0;
		// The first nine fruits leave those values unchanged.
		while(l_nFruits < 9)
			if(l_Spawner.TimePasses(0.01f) != Fruit.eType.Any)
				l_nFruits++;
		Assert.Equal(new float[] { 4, 2, 1 }, new[] { l_Data.TimeToExplode, l_Data.TimeBetweenWaves, l_Data.SpawnTime });
		// The tenth fruit speeds Survival up: the explode time is multiplied by .99 and the other
		// two times by .97, so 4, 2 and 1 become 3.96, 1.94 and .97.
		while(l_Spawner.TimePasses(0.01f) == Fruit.eType.Any) { }
		Assert.Equal(new float[] { 4 * .99f, 2 * .97f, .97f }, new[] { l_Data.TimeToExplode, l_Data.TimeBetweenWaves, l_Data.SpawnTime });
		// Ten more fruits in Normal mode leave the spawn time at .97, because Normal does not
		// speed up and the new Init does not reset the time.
		l_Spawner.Init(l_Data, LevelController.eMode.Normal);
		for(int i = 0; i < 10; i++)
			while(l_Spawner.TimePasses(0.01f) == Fruit.eType.Any) { }
		Assert.Equal(.97f, l_Data.SpawnTime);
	}

	[Fact]
	public void TimerCountsDownAndRaisesItsEvents()
	{
		Game.ToMenu();
		GameObject l_Go = new GameObject("TestTimer");
		Timer l_Timer = l_Go.AddComponent<Timer>();
		l_Timer.m_TextTime = l_Go.AddComponent<TextMesh>();
		l_Timer.m_TextTimeShadow = new GameObject("Shadow").AddComponent<TextMesh>();
		l_Timer.m_nThresholdTick = 3;
		l_Timer.m_nThresholdTickWorry = 2;
		string l_sEvents = string.Empty;
		l_Timer.TimeThreshold += s => l_sEvents += "tick" + l_Timer.RemainingTime + " ";
		l_Timer.TimeThresholdWorry += s => l_sEvents += "worry" + l_Timer.RemainingTime + " ";
		l_Timer.TimeOver += s => l_sEvents += "over ";
		// Set(5) shows 05 at once, but the timer counts only while Play is true, so 2 s later no
		// event has fired.
		l_Timer.Set(5);
		Assert.Equal("05", l_Timer.m_TextTime.text);
		Host.Run(2);
		Assert.Equal(string.Empty, l_sEvents);
		l_Timer.Play = true;
		Host.Run(1.5f);
		Assert.Equal("03", l_Timer.m_TextTimeShadow.text);
		l_Timer.Play = false;
		Host.Run(2);
		l_Timer.Play = true;
		Host.Run(4);
		// Counting stops while Play is false; the tick event fires at 3 and the worry event at 2,
		// once each, and the over event fires at 0.
		Assert.Equal("tick3 worry2 over ", l_sEvents);
		Assert.Equal("00", l_Timer.m_TextTime.text);
		Object.Destroy(l_Go);
		Object.Destroy(l_Timer.m_TextTimeShadow.gameObject);
	}
}
