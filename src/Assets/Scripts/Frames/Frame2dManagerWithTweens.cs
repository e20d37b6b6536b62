using UnityEngine;

public class Frame2dManagerWithTweens : Frame2dManager
{
	protected TweenUser m_Tweens;
	protected bool m_bOpening;
	
	public event EventWithoutParams Opened;
	
	public bool Opening
	{
		get
		{
			return m_bOpening;
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		// Needs a TweenUser on the same GameObject.
		m_Tweens = GetComponent(typeof(TweenUser)) as TweenUser;
		m_Tweens.SequenceOver += Handle_SequenceOver;
	}
	
	public override bool Draw
	{
		get
		{
			return base.Draw;
		}
		set
		{
			// Sequence 0 opens and sequence 1 closes. Closing starts only while drawn, and the
			// frames actually hide in Handle_SequenceOver.
			if(value)
			{
				m_Tweens.SequenceStop(1);
				base.Draw = true;
				m_bOpening = true;
				m_Tweens.SequenceStart(0);
			}
			else if(base.Draw)
			{
				m_Tweens.SequenceStop(0);
				m_bOpening = false;
				m_Tweens.SequenceStart(1);
			}
		}
	}
	
	/// <summary>
	/// Hides at once with no closing tween and no Opened event.
	/// </summary>
	public void CloseFast()
	{
		m_Tweens.SequenceStopAll();
		m_bOpening = false;
		base.Draw = false;
	}
	
	private void Handle_SequenceOver(TweenUser sender, int p_nSequence)
	{
		if(p_nSequence == 0)
		{
			m_bOpening = false;
			if(Opened != null) Opened(this);
		}
		else
			base.Draw = false;
	}
}
