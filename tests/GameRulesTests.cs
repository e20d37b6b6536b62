/*
 * Tests game rules: combo scoring and the juice gauge, lives, the fruit spawner's waves and bag,
 * where new fruits are placed, and how LevelBuilder makes levels from its file and at random. Most
 * tests run in the shared game. The spawner and builder tests use their objects directly.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class GameRulesTests
{
	[Fact]
	public void ComboMultiplierCapsAtSixAndJuiceStepsWithTheGoal()
	{
		// In Normal level 1, seven apples and then an orange are tapped one by one. After each tap
		// the test records the score gained and the juice texture's number.
		Game.PlayNow(LevelController.eMode.Normal, 1);
		ScoreManager l_Score = Game.Find<ScoreManager>();
		List<int> l_nGains = new List<int>();
		List<string> l_sJuice = new List<string>();
		foreach(Fruit.eType l_Type in new[] { Fruit.eType.Mela, Fruit.eType.Mela, Fruit.eType.Mela, Fruit.eType.Mela, Fruit.eType.Mela, Fruit.eType.Mela, Fruit.eType.Mela, Fruit.eType.Arancia })
		{
			int l_nBefore = l_Score.Score1;
			Game.Tap(Game.Spawn(l_Type));
			l_nGains.Add(l_Score.Score1 - l_nBefore);
			l_sJuice.Add(l_Score.m_SkinPercent.renderer.material.mainTexture.name.Replace("Standard_Succo", string.Empty));
		}
		// The gain grows by 10 per apple and stops at 60, six times 10. The orange adds 15 and
		// leaves no combo shown. The juice number climbs from 1 to 5, and the gauge ends at 66%.
		Assert.Equal(new[] { 10, 20, 30, 40, 50, 60, 60, 15 }, l_nGains.ToArray());
		Assert.Equal("1 2 2 3 3 4 5 5", string.Join(" ", l_sJuice));
		Assert.Equal("66%", l_Score.m_TextPercent.text);
		Assert.False(l_Score.m_SkinCombo.renderer.enabled);
	}

	[Fact]
	public void OnlyTheLastLifeEndsTheGame()
	{
		LevelController l_Game = Game.PlayNow(LevelController.eMode.Normal, 0);
		// Two wrong pears leave one life, with no end screen. The third pear ends the game.
		Game.Tap(Game.Spawn(Fruit.eType.Pera));
		Game.Tap(Game.Spawn(Fruit.eType.Pera));
		Host.Run(0.6f);
		Assert.Equal(1, Game.Lives());
		Assert.False(l_Game.m_ScreenEnd.enabled);
		Game.Tap(Game.Spawn(Fruit.eType.Pera));
		Host.Run(0.6f);
		Assert.True(l_Game.m_ScreenEnd.enabled);
	}

	[Fact]
	public void FruitSpawnerFollowsTheWavesAndEmptiesItsBag()
	{
		LevelData l_Data = new LevelData();
		// The level row sets a goal of 10, 0.5 seconds between spawns, 3 fruits a wave, 2 seconds
		// between waves and 4 to explode. The fruit rows give Mela a weight of 2, OK, and Banana a
		// weight of 1, not OK.
		l_Data.FromFileLevelStudy("L\t10\t0.5\t3\t2\t4");
		l_Data.FromFileFruitStudy("\t0\t2\tTrue");
		l_Data.FromFileFruitStudy("\t4\t1\tFalse");
		FruitSpawner l_Spawner = new FruitSpawner();
		l_Spawner.Init(l_Data, LevelController.eMode.Normal);
		List<float> l_nTimes = new List<float>();
		List<Fruit.eType> l_Bag = new List<Fruit.eType>();
		// 455 steps of 0.02 seconds cover 9.1 seconds, which is ten spawns and nine gaps.
		for(int i = 0; i < 455; i++)
		{
			Fruit.eType l_Type = l_Spawner.TimePasses(0.02f);
			if(l_Type != Fruit.eType.Any)
			{
				l_nTimes.Add((i + 1) * 0.02f);
				l_Bag.Add(l_Type);
			}
		}
		List<double> l_nGaps = new List<double>();
		for(int i = 1; i < l_nTimes.Count; i++)
			l_nGaps.Add(System.Math.Round(l_nTimes[i] - l_nTimes[i - 1], 1));
		// Each wave is three fruits 0.5 seconds apart, followed by a 2-second wait.
		Assert.Equal(new double[] { 0.5, 0.5, 2, 0.5, 0.5, 2, 0.5, 0.5, 2 }, l_nGaps.ToArray());
		for(int i = 0; i < 9; i += 3)
		{
			List<Fruit.eType> l_Three = l_Bag.GetRange(i, 3);
			l_Three.Sort();
			// Each bag of three holds the fruit rows' weights: two Mela and one Banana.
			Assert.Equal(new[] { Fruit.eType.Mela, Fruit.eType.Mela, Fruit.eType.Banana }, l_Three.ToArray());
		}
		// each bag is shuffled whole: the Mela put in first is not always the last out
		l_Spawner.Init(l_Data, LevelController.eMode.Normal);
		bool l_bBananaLast = false;
		// 180 draws of 10 seconds make 60 bags of three. Index 2, 5 and so on is a bag's last
		// draw, and at least once that draw must be the Banana.
		for(int i = 0; i < 180; i++)
			l_bBananaLast |= l_Spawner.TimePasses(10) == Fruit.eType.Banana && i % 3 == 2;
		Assert.True(l_bBananaLast);
	}

	[Fact]
	public void NewFruitsTakeFreePlacesOfTheTable()
	{
		Game.PlayNow(LevelController.eMode.Normal, 0);
		HashSet<Vector2> l_Places = new HashSet<Vector2>();
		foreach(Fruit l_Fruit in Host.SceneComponents<Fruit>())
			if(l_Fruit.State == TableObject.eState.Alive)
				l_Places.Add(new Vector2((float)System.Math.Round(l_Fruit.transform.position.x, 2), (float)System.Math.Round(l_Fruit.transform.position.z, 2)));
		// Every new apple must land on a place, rounded to two decimals, that no live fruit holds.
		// The test continues until 60 places are filled, all inside the table bounds.
		while(l_Places.Count < 60)
		{
			Vector3 l_vPosition = Game.Spawn(Fruit.eType.Mela).transform.position;
			Assert.True(l_Places.Add(new Vector2((float)System.Math.Round(l_vPosition.x, 2), (float)System.Math.Round(l_vPosition.z, 2))), "taken: " + l_vPosition);
			Assert.InRange(l_vPosition.x, -4.5f, 3f);
			Assert.InRange(l_vPosition.z, -5.5f, 4.41f);
		}
		Game.ToMenu();
	}

	[Fact]
	public void LevelsComeFromLevelsTxtThenRandomOnes()
	{
		Game.Start();
		// The builder's background is its own object, and a MeshRenderer lets the texture name be
		// read.
		GameObject l_Go = new GameObject("Builder");
		LevelBuilder l_Builder = l_Go.AddComponent<LevelBuilder>();
		l_Builder.m_Bg = l_Go;
		l_Go.AddComponent<MeshRenderer>();
		CultureInfo l_Culture = CultureInfo.CurrentCulture;
		// The first step, which reads the levels, runs under a culture that writes a comma for the
		// decimal point. The 0.8 and 2.5 below must still come out right.
		CultureInfo.CurrentCulture = new CultureInfo("it-IT");
		Host.Step();
		CultureInfo.CurrentCulture = l_Culture;
		LevelData l_First = l_Builder.LevelBuild(0);
		// Level 0 comes from the file with its five numbers, its kinds and the Set00 background.
		Assert.Equal(new float[] { 10, 0.8f, 2, 2.5f, 4 }, new float[] { l_First.Goal, l_First.SpawnTime, l_First.FruitsPerWave, l_First.TimeBetweenWaves, l_First.TimeToExplode });
		Assert.Equal("MelaOK;PeraNO;", l_First.OkDescr);
		Assert.Equal("Set00", l_Go.renderer.material.mainTexture.name);
		Assert.Equal("MelaNO;CiliegiaOK;BananaOK;MelaNeraNO;", l_Builder.LevelBuild(2).OkDescr);
		// Level 9 is random, with a goal of 20, two right kinds, four kinds in play and the Set01
		// background.
		LevelData l_Random = l_Builder.LevelBuild(9);
		Assert.Equal(20, l_Random.Goal);
		Assert.Equal(2, System.Array.FindAll(l_Random.Ok, b => b).Length);
		Assert.Equal(4, System.Array.FindAll(l_Random.Probability, n => n > 0).Length);
		Assert.Equal("Set01", l_Go.renderer.material.mainTexture.name);
		// Negative levels give fixed tables: -3 gives the weights shown, and -1 gives three right
		// kinds.
		Assert.Equal(new[] { 5, 5, 5, 5, 5, 5, 5, 1, 0 }, l_Builder.LevelBuild(-3).Probability);
		Assert.Equal(3, System.Array.FindAll(l_Builder.LevelBuild(-1).Ok, b => b).Length);
		Object.Destroy(l_Go);
		Host.Step();
	}
}
