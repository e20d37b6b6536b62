/*
 * Tests the bonus spawner's timing and bag, and what each bonus kind does when tapped in a Normal
 * game at level 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BonusTests
{
	/// <summary>
	/// Collects only the fruits still in the Alive state, skipping dead ones left in the scene.
	/// </summary>
	static List<Fruit> Alive()
	{
		List<Fruit> l_Fruits = new List<Fruit>();
		foreach(Fruit l_Fruit in Host.SceneComponents<Fruit>())
			if(l_Fruit.State == TableObject.eState.Alive)
				l_Fruits.Add(l_Fruit);
		return l_Fruits;
	}

	[Fact]
	public void ScoreBonusesComeInNormalEveryTenToTwelveSecondsAndAddTheirScore()
	{
		// Steps of 0.02 seconds run until a bonus other than Any comes out, or until 30 seconds
		// pass. In Normal the first bonus comes between 9.98 and 12 seconds, and in Blitz none
		// comes within 30.
		BonusSpawner l_Spawner = new BonusSpawner();
		foreach(LevelController.eMode l_Mode in new[] { LevelController.eMode.Normal, LevelController.eMode.Blitz })
		{
			l_Spawner.Init(null, l_Mode);
			float l_nTime = 0;
			while(l_Spawner.TimePasses(0.02f) == Bonus.eType.Any && l_nTime < 30)
				l_nTime += 0.02f;
			if(l_Mode == LevelController.eMode.Normal)
				Assert.InRange(l_nTime, 9.98f, 12);
			else
				Assert.True(l_nTime >= 30);
		}
		// each bag of sixteen is shuffled whole: the Coin put in first is not always the last out
		l_Spawner.Init(null, LevelController.eMode.Normal);
		// 640 draws of 20 seconds each make 40 bags of sixteen. Index 15, 31 and so on is the last
		// draw of a bag, and at least one of these must not be a Coin.
		bool l_bOtherLast = false;
		for(int i = 0; i < 640; i++)
			l_bOtherLast |= l_Spawner.TimePasses(20) != Bonus.eType.Coin && i % 16 == 15;
		Assert.True(l_bOtherLast);

		Game.PlayNow(LevelController.eMode.Normal, 0);
		ScoreManager l_Score = Game.Find<ScoreManager>();
		// Each score bonus adds exactly its m_nScore to Score1 and shows a ScoreText with that
		// number.
		foreach(Bonus.eType l_Type in new[] { Bonus.eType.Coin, Bonus.eType.Coins, Bonus.eType.Money })
		{
			int l_nBefore = l_Score.Score1;
			Bonus l_Bonus = Game.SpawnBonus(l_Type);
			Game.Tap(l_Bonus);
			Assert.Equal(l_Bonus.m_nScore, l_Score.Score1 - l_nBefore);
			Assert.NotNull(Game.Find<TextMesh>(t => t.name == "ScoreText" && t.text == l_Bonus.m_nScore.ToString()));
		}
	}

	[Fact]
	public void TimerBonusSlowsTheGameToAThirdThenTimeRunsAgain()
	{
		Game.PlayNow(LevelController.eMode.Normal, 0);
		Game.Tap(Game.SpawnBonus(Bonus.eType.Timer));
		// Time slows to 0.333 and is still slowed after 3.4 seconds. It is back at 1 by 3.8
		// seconds.
		Assert.Equal(0.333f, Time.timeScale);
		Host.Run(3.4f);
		Assert.Equal(0.333f, Time.timeScale);
		Host.Run(0.4f);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ShakeBonusClearsTheTable()
	{
		Game.PlayNow(LevelController.eMode.Normal, 0);
		Game.Spawn(Fruit.eType.Mela);
		Game.Spawn(Fruit.eType.Pera);
		Assert.NotEmpty(Alive());
		Game.Tap(Game.SpawnBonus(Bonus.eType.Shake));
		// The shake leaves no fruit in the Alive state.
		Assert.Empty(Alive());
	}

	[Fact]
	public void HammerBonusHitsEveryRightFruit()
	{
		Game.PlayNow(LevelController.eMode.Normal, 0);
		ScoreManager l_Score = Game.Find<ScoreManager>();
		Fruit l_Mela = Game.Spawn(Fruit.eType.Mela);
		Fruit l_Pera = Game.Spawn(Fruit.eType.Pera);
		Game.Spawn(Fruit.eType.Mela);
		int l_nBefore = l_Score.Score1;
		// The hammer kills the apple and spares the pear. Every fruit still alive is one the level
		// holds wrong, and the score rises by at least 20. A single FxHammer clone is shown.
		Game.Tap(Game.SpawnBonus(Bonus.eType.Hammer));
		Assert.Equal(TableObject.eState.Dead, l_Mela.State);
		Assert.Equal(TableObject.eState.Alive, l_Pera.State);
		Assert.True(Alive().TrueForAll(f => !f.m_bOk));
		Assert.True(l_Score.Score1 >= l_nBefore + 20);
		Assert.Equal(1, Game.Count("FxHammer(Clone)"));
	}
}
