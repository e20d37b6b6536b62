/*
 * Input slows game time to a third for 1.2 seconds of fixed steps, then ends its own level.
 */
using UnityEngine;

public class BonusTimer : Bonus
{
	private float m_nTimeSlow;
	
	public BonusTimer(){}
	
	#region monobehaviour
	
	public override void IwInputDown(InputWrapperEventArgs args){
		if (State!=eState.Alive) return;
		
		m_nTimeSlow = 1.2f;
		base.IwInputDown(args);
	}
	
	protected override void FixedUpdate(){
		base.FixedUpdate();
		
		if (State == eState.LevelOver){
			// Restores normal speed once the countdown has set LevelOver.
			Time.timeScale = 1f;
			return;
		}
		
		if (m_nTimeSlow > 0f)
		{
			Time.timeScale = 0.333f;
			m_nTimeSlow -= Time.fixedDeltaTime;
			if (m_nTimeSlow <= 0f)
				State = eState.LevelOver;
		}
	}
	
	protected override void CallDisappear(object sender){
		// Disappearing goes through only while the timer is exactly 0, as it is before any input.
		if (m_nTimeSlow==0f)
			base.CallDisappear(sender);
	}

	#endregion
}
