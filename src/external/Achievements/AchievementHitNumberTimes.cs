/*
 * Counts hits on one fruit type, or any type, until a target is reached, and saves progress as
 * "hits/desired".
 */
using UnityEngine;

public class AchievementHitNumberTimes : Achievement
{
	public Fruit.eType m_FruitNeeded;
	public bool m_bCumulative;
	
	private int m_nHitsTotal = 0;
	private int m_nHitsDesired;

	public AchievementHitNumberTimes(){}

	public override void LevelOver(bool p_bResult){
		// A non-cumulative count survives a won level and resets only on a lost one.
		if (!Achieved && !m_bCumulative && !p_bResult) m_nHitsTotal = 0;
	}
	
	public override void HitResult(Fruit sender){
        if (Achieved) return;
		//solo per alcune modalità della partita
		if (!m_bIsApplied) return;
		if (m_FruitNeeded == Fruit.eType.Any || m_FruitNeeded == sender.m_Type)
		{
	        m_nHitsTotal++;
	        if (m_nHitsTotal >= m_nHitsDesired)
	            Achieved = true;
			else if (m_bCumulative)
				NotifyChange();
        }
	}
	
	public override string Value {
	    get { return m_nHitsTotal + "/" + m_nHitsDesired; }
	    set {
	    	string[] s = value.Split('/');
	        // A value without '/' throws. For a non-cumulative item, "3/10" restores 0 hits,
	        // because unfinished progress is not kept.
	        m_nHitsTotal = int.Parse(s[0]);
	        m_nHitsDesired = int.Parse(s[1]);
	        Achieved = m_nHitsTotal >= m_nHitsDesired;
	        if ((!Achieved) && (!m_bCumulative)) 
	        	m_nHitsTotal = 0;
	    }
	}
}
