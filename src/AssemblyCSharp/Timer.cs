/*
 * Counts a time value down each physics step while playing, shows it as whole seconds on a text
 * mesh and its shadow, and raises events at two shown-second thresholds and when time runs out.
 * Set and AddTime change the time directly, FixedUpdate does the countdown, and all three refresh
 * the display through ShowTime.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	public TextMesh m_TextTime;
	public TextMesh m_TextTimeShadow;
	public int m_nThresholdTick;
	public int m_nThresholdTickWorry;

	float m_nTime;
	int m_nTimeShownPrevious;
	int m_nTimeShownCurrent;
	bool m_bPlaying;

	public event EventWithoutParams TimeThreshold;
	public event EventWithoutParams TimeThresholdWorry;
	public event EventWithoutParams TimeOver;

	public bool Play { get { return m_bPlaying; } set { m_bPlaying = value; } }
	public int RemainingTime { get { return m_nTimeShownCurrent; } }

	//------------------------------------------------------------------
	void Start()
	{
		
	}
	//------------------------------------------------------------------
	public void Set(int p_nTime)
	{
		m_nTime = p_nTime;
		ShowTime();
	}
	//------------------------------------------------------------------
	public void AddTime(float p_nTime)
	{
		m_nTime += p_nTime;
		ShowTime();
	}
	//------------------------------------------------------------------
	void FixedUpdate()
	{
		// Returning on zero means TimeOver fires only on the step that reaches zero, and Set(0)
		// never fires it.
		if(m_nTime == 0 || !Play)
			return;

		m_nTime = Mathf.Max(0, m_nTime - Time.fixedDeltaTime);

		if(m_nTime == 0)
		{
			if(TimeOver != null) TimeOver(this);
			return;
		}

		// Thresholds are tested only when the shown second changes, so each fires once as the
		// count passes it.
		if(ShowTime())
		{
			if(m_nTimeShownCurrent == m_nThresholdTick)
			{
				Sounds.Play(Sounds.eGameFx.Hurry);

				if(TimeThreshold != null)
					TimeThreshold(this);
			}
			if(m_nTimeShownCurrent == m_nThresholdTickWorry)
			{
				if(TimeThresholdWorry != null)
					TimeThresholdWorry(this);
			}
		}
	}
	//------------------------------------------------------------------
	bool ShowTime()
	{
		m_nTimeShownPrevious = m_nTimeShownCurrent;
		// The cast truncates, so 9.98 shows as 09, and text is rewritten only when this whole
		// second differs from the last.
		m_nTimeShownCurrent = (int)m_nTime;

		if(m_nTimeShownCurrent == m_nTimeShownPrevious)
			return false;

		m_TextTime.text = m_nTimeShownCurrent.ToString("00");
		m_TextTimeShadow.text = m_nTimeShownCurrent.ToString("00");

		return true;
	}
} //EndCLASS
