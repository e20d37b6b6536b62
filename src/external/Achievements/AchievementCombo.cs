using UnityEngine;

public class AchievementCombo : Achievement
{
	public Fruit.eType[] m_Combo;
	
	private int m_nHitsTotal = 0;

	public AchievementCombo(){}

    public override void LevelOver(bool p_bResult){
		if (!Achieved) m_nHitsTotal = 0;
	}
	
	public override void HitResult(Fruit sender){
        if (Achieved) return;
		//solo per alcune modalità della partita
		if (!m_bIsApplied) return;
		if (sender.m_Type == m_Combo[m_nHitsTotal])
		{
	        m_nHitsTotal++;
	        if (m_nHitsTotal >= m_Combo.Length)
	            Achieved = true;
        } else
            //non ci sono più possibilità per combinazioni successive, il prossimo ha l'indice più basso
            m_nHitsTotal = 0;
	}
	
	protected override bool IsStartingValueAcceptable(string p_sStartingValue){
		return (p_sStartingValue == "OK" || p_sStartingValue == "NO");
	}
	
	public override string Value {
	    get { return Achieved ? "OK" : "NO"; }
	    set { Achieved = (value == "OK"); }
	}
}
