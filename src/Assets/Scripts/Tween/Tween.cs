/*
 * Base of value tweens. Init or InitTwofold sets targets, ease, duration and delay, and
 * SetStartConditions reads the current values from a GameObject through Values and works out the
 * end values. Apply then writes interpolated values for the current Elapsed, so it needs
 * SetStartConditions first, since that builds the interpolation. Subclasses decide what Values
 * reads and writes.
 */
using UnityEngine;

public abstract class Tween
{
	public enum eTransform {Absolute, Relative, Proportional}

	public bool started;
	public bool ended;
	public float Elapsed;

	protected GameObject m_Target;
	protected float[] m_nValues;
	protected bool[] m_bIgnoredData;
	protected float[] m_nValuesStart;
	protected TweenEase m_EaseThere;
	protected TweenEase m_EaseBack;
	protected float m_nDuration;
	protected float m_nDelay;
	protected bool m_bTwofold;
	protected eTransform m_Transform;
	protected TweenInterpolation m_Interpolation;

	public float Delay { get { return m_nDelay; } }
	public float Duration { get { return m_nDuration; } }
	public bool Twofold { get { return m_bTwofold; } }

	protected abstract float[] Values { get; set; }

	public void Init(float[] p_nValues, TweenEase.eFunction p_Ease, float p_nDuration, float p_nDelay, eTransform p_Transform)
	{
		m_nValues = p_nValues;
		m_EaseThere = new TweenEase(p_Ease);
		m_nDuration = p_nDuration;
		m_nDelay = p_nDelay;
		m_Transform = p_Transform;
		// Init clears the twofold flag, so calling it after InitTwofold makes the tween one-way.
		m_bTwofold = false;
	}

	public void InitTwofold(float[] p_nValues, TweenEase.eFunction p_EaseThere, TweenEase.eFunction p_EaseBack, float p_nDuration, float p_nDelay, eTransform p_Transform)
	{
		Init(p_nValues, p_EaseThere, p_nDuration, p_nDelay, p_Transform);
		m_EaseBack = new TweenEase(p_EaseBack);
		m_bTwofold = true;
	}

	public void SetIgnoredData(bool[] p_bIgnoredData)
	{
		m_bIgnoredData = p_bIgnoredData;
	}

	public virtual void SetStartConditions(GameObject p_Go)
	{
		m_Target = p_Go;
		m_nValuesStart = Values;
		// Without SetIgnoredData, every value is tweened.
		if(m_bIgnoredData == null)
			m_bIgnoredData = new bool[m_nValuesStart.Length];
		m_Interpolation = new TweenInterpolation(m_nValuesStart.Length);
		for(int i = 0; i < m_nValuesStart.Length; i++)
		{
			m_Interpolation.m_nValuesStart[i] = m_nValuesStart[i];
			// With a start of 2 and a value of 0.5, Absolute ends at 0.5, Relative at 2.5 and
			// Proportional at 3; m_nValues needs at least as many entries as Values.
			switch(m_Transform)
			{
			case eTransform.Absolute:
				m_Interpolation.m_nValuesEnd[i] = m_nValues[i];
				break;
			case eTransform.Relative:
				m_Interpolation.m_nValuesEnd[i] = m_nValuesStart[i] + m_nValues[i];
				break;
			case eTransform.Proportional:
				m_Interpolation.m_nValuesEnd[i] = m_nValuesStart[i] * (1 + m_nValues[i]);
				break;
			}
		}
	}

	public void Apply()
	{
		Values = m_Interpolation.Compute(Percent, m_bIgnoredData, m_nValuesStart);
	}

	protected float Percent
	{
		get
		{
			float l_nTime = Elapsed - m_nDelay;
			if(l_nTime < m_nDuration)
				return m_EaseThere.Percent(l_nTime, m_nDuration);
			if(!m_bTwofold)
				return 1;
			// The way back starts after the way there plus a further wait of m_nDelay: with delay
			// 1 and duration 2, Percent rises over Elapsed 1 to 3, holds 1 until 4, falls over 4
			// to 6 and is 0 after that.
			l_nTime -= m_nDuration + m_nDelay;
			if(l_nTime < 0)
				return 1;
			if(l_nTime < m_nDuration)
				return 1 - m_EaseBack.Percent(l_nTime, m_nDuration);
			return 0;
		}
	}
}
