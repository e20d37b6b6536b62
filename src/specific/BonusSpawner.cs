/*
 * Decides when a bonus appears and which one, in Normal mode only. TimePasses counts down a random
 * delay of 10 to 12 seconds. When the delay expires, it draws the next type from a shuffled bag.
 * Other modes, and ticks with no spawn, return Bonus.eType.Any.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusSpawner
{
	#region membri

	private float m_nTimeToSpawn;
	private float m_nTimeToSpawnCurrent;
	private LevelController.eMode m_Mode;

	private List<int> m_nNextCome = new List<int>();
	private int[] m_nProbability = {8,4,1,1,1,1};
	private float m_nRndSpawnMin = 10f;
	private float m_nRndSpawnMax = 12f;
	
	#endregion

	#region metodi

	public void Init(LevelData p_Level, LevelController.eMode p_Mode){
		m_nNextCome.Clear();
		m_Mode = p_Mode;
		SetRandomTime();
	}

	public Bonus.eType TimePasses(float p_nTimePassed){
		if (m_Mode != LevelController.eMode.Normal) return Bonus.eType.Any;
		
		m_nTimeToSpawnCurrent -= p_nTimePassed;
		
		if (m_nTimeToSpawnCurrent <=0){
			SetRandomTime();
			return NewBonus();
		}
		return Bonus.eType.Any;
	}
	
	private void SetRandomTime(){
		m_nTimeToSpawn = Random.Range(m_nRndSpawnMin, m_nRndSpawnMax);
		m_nTimeToSpawnCurrent = m_nTimeToSpawn;
	}
	
	/// <summary>
	/// Builds a bag of 16 indices, with index i appearing m_nProbability[i] times at random
	/// positions. So 16 spawns give type 0 eight times, type 1 four times and each other type once.
	/// </summary>
	private void FillComeList(){
		for (int i=0; i<m_nProbability.Length; i++){
  			for (int j=m_nProbability[i]; j>0; j--){
  				m_nNextCome.Insert(Random.Range(0, m_nNextCome.Count + 1), i);
  			} 
		}
	}

	private Bonus.eType NewBonus(){
		if (m_nNextCome.Count == 0) FillComeList();
  		int nBonus = m_nNextCome[0];
  		m_nNextCome.RemoveAt(0);
		return (Bonus.eType)nBonus;
	}
	#endregion
}
