/*
 * Marked achieved once a started level number reaches the stored target.
 */
using UnityEngine;

public class AchievementLevel : Achievement
{
	private int m_nLevelDesired;
	private int m_nLevelPlayed;

	public AchievementLevel(){}
	
	public override void LevelStart(int p_nLevel){
		base.LevelStart(p_nLevel);
		m_nLevelPlayed = p_nLevel;
		if ((!Achieved) && m_nLevelPlayed >= m_nLevelDesired)
			Achieved = true;
	}
	
	public override string Value {
	    get { return (Achieved ? "1" : "0") + "/" + m_nLevelDesired.ToString(); }
	    set {
	    	// Stored as "1/5" or "0/5": the flag, then the target level.
	    	string[] s = value.Split('/');
	        Achieved = s[0] == "1" ? true : false;
	        m_nLevelDesired = int.Parse(s[1]);
	    }
	}
}
