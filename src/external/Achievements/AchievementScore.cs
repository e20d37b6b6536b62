/*
 * Adds up fruit scores toward a required total. The total resets after every level, so the score
 * must be made within one level.
 */
using UnityEngine;

public class AchievementScore : Achievement
{
	public int m_nScoreRequired;
	
	private int m_nHitsTotal = 0;

	public AchievementScore(){}

    public override void LevelOver(bool p_bResult){
		if (!Achieved) m_nHitsTotal = 0;
	}
	
	public override void HitResult(Fruit sender){
        if (Achieved) return;
		//solo per alcune modalità della partita
		if (!m_bIsApplied) return;
        m_nHitsTotal += sender.m_nScore;
        if (m_nHitsTotal >= m_nScoreRequired)
            Achieved = true;
	}
	
	protected override bool IsStartingValueAcceptable(string p_sStartingValue){
		return (p_sStartingValue == "OK" || p_sStartingValue == "NO");
	}
	
	public override string Value {
	    // Only "OK" or "NO" is saved, so a partial total is lost on reload.
	    get { return Achieved ? "OK" : "NO"; }
	    set { Achieved = (value == "OK"); }
	}
}
