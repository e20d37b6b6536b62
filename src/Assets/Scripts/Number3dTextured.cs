/*
 * Animates a row of digit objects so the displayed number counts toward the target set through
 * Value. Each time the transition timer runs out, it takes a step of about a fifth of the gap, and
 * the last step is clipped to land exactly on the target.
 */
using UnityEngine;

public class Number3dTextured : MonoBehaviour {
	
	public Number3dTexturedDigit[]   m_Digits;
	public float m_TransitionTime;
	
	protected int   m_nValue;
	protected int   m_nValueTemp;
	protected int   m_nIncrement = 0;
	/// <summary>
	/// Holds the full period, while m_TransitionTime is counted down as the live timer.
	/// </summary>
	protected float m_nTimeToChange;
	
	public int Value
	{
		get {
			return m_nValue;
		}
		
		set {
			m_nValue = value;
			// From 0 to 23 the step is 4, giving 4, 8, ..., 20 and then 23.
			m_nIncrement = (m_nValue - m_nValueTemp)/5;
		}
	}
	
	void Start()
	{
		m_nTimeToChange = m_TransitionTime;
	}
	
	void FixedUpdate()
	{
		
		if(m_nValueTemp==m_nValue)
		{
			return;
		}
		
		// A zero period jumps straight to the target.
		if(m_nTimeToChange==0)
		{
			m_nValueTemp= m_nValue;
			this.ShowValue(m_nValueTemp);
		}
		else
		{
			m_TransitionTime -= Time.fixedDeltaTime;
			if(m_TransitionTime<=0)
			{
				m_TransitionTime = m_nTimeToChange;
				m_nValueTemp += (m_nValue > m_nValueTemp ? 1 : -1) * Mathf.Clamp(Mathf.Abs(m_nIncrement),1,Mathf.Abs(m_nValue-m_nValueTemp));
				this.ShowValue(m_nValueTemp);
			}
		}
	}
	
	void ShowValue(int p_nValue)
	{
		string value = p_nValue.ToString();
		// Leading digits beyond the number's length show zero.
		int l_nPad = m_Digits.Length - value.Length;
		for(int i=0;i< m_Digits.Length;i++)
		{
			if(i<l_nPad)
			{	
				m_Digits[i].Value = 0;
			}
			else
			{
				m_Digits[i].Value = int.Parse(value.Substring(i-l_nPad,1));
			}
		}
	}
	
	
}
