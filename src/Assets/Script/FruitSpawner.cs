/*
 * Decides which fruit type to spawn as game time passes. Fruits come in waves of FruitsPerWave,
 * spaced by SpawnTime, with TimeBetweenWaves between waves. Types are drawn from a shuffled bag
 * holding Probability[i] copies of type i. Init must be called before TimePasses. In Survival mode
 * every tenth fruit shortens the timings inside the shared LevelData.
 */
using UnityEngine;
using System.Collections.Generic;

public class FruitSpawner 
{
	
	private float m_nTimeToSpawn ;
	
	private int m_nFruitsToSpawn ;
	private int m_nFruitsInThisLevel ;
	
	private List<int> m_nNextFruitsToCome = new List<int>() ;
	
	float m_nSurvivalPercentDecrease = .97f ;
	float m_nSurvivalPercentDecreaseExplodeTime = .99f ;
	LevelData m_LevelData ;
	LevelController.eMode m_Mode ;
	#region Init
	public void Init(LevelData p_Level, LevelController.eMode p_Mode)
	{
		m_nNextFruitsToCome.Clear() ;
		m_LevelData = p_Level ;
		m_Mode = p_Mode ;
		m_nFruitsInThisLevel = 0 ;
		m_nTimeToSpawn = 0 ;
		// Minus one because the first fruit spawns at once. With 3, the fruits come at 0,
		// SpawnTime and 2×SpawnTime, followed by a TimeBetweenWaves gap.
		m_nFruitsToSpawn = p_Level.FruitsPerWave-1 ;
	}
	#endregion
	
	
	#region TimePass
	public Fruit.eType TimePasses(float p_nTimePassed)
	{
		m_nTimeToSpawn -= p_nTimePassed ;
		if(m_nTimeToSpawn <= 0 )
		{
			if(m_nFruitsToSpawn >0)
			{
				m_nFruitsToSpawn -- ;
				// Added rather than assigned, so any overshoot carries over and spawn times do not
				// drift.
				m_nTimeToSpawn += m_LevelData.SpawnTime;
			}
			else
			{
				m_nFruitsToSpawn = m_LevelData.FruitsPerWave-1 ;
				m_nTimeToSpawn += m_LevelData.TimeBetweenWaves;
			}
			return NewFruit() ;
		}
		// Any means nothing spawns this step.
		return Fruit.eType.Any;
	}
	
	private void FillFruitsToComeList()
	{
		for(int i = 0 ; i < m_LevelData.Probability.Length ; i++)
		{
			for(int j = m_LevelData.Probability[i];j>0;j--)
			{
				// Inserting each copy at a random index shuffles the bag; Probability {2,1} yields
				// two 0s and one 1 in random order.
				m_nNextFruitsToCome.Insert(Random.Range(0, m_nNextFruitsToCome.Count + 1),  i);
			}
		}
	}
	
	
	private Fruit.eType NewFruit()
	{	m_nFruitsInThisLevel ++ ;
		
		if(m_Mode == LevelController.eMode.Survival && m_nFruitsInThisLevel%10 == 0)
		{   m_LevelData.TimeToExplode *=m_nSurvivalPercentDecreaseExplodeTime ;
			m_LevelData.TimeBetweenWaves   *=m_nSurvivalPercentDecrease;
			m_LevelData.SpawnTime   *=m_nSurvivalPercentDecrease;
		}
		
		if(m_nNextFruitsToCome.Count == 0)
		{
			FillFruitsToComeList() ;
		}
		int Type = m_nNextFruitsToCome[0];
		m_nNextFruitsToCome.RemoveAt(0);
		return (Fruit.eType)Type ;
	}
	#endregion
}
