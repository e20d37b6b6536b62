/*
 * Component that owns a list of TweenSequences, indexed by number, all driven against one target
 * GameObject, which is its own object by default. Sequences are created on demand when AddTween or
 * SetLoop names an index. GoTo and Step only act on sequences made active by SequenceStart, so a
 * sequence must be started before it is driven. SequenceOver fires with the sequence index
 * whenever a driven sequence reports that its time ran out.
 */
using UnityEngine;
using System.Collections.Generic;


public class TweenUser : MonoBehaviour
{
    protected GameObject m_Target;
    protected List<TweenSequence> m_Sequences = new List<TweenSequence>();
    public event TweenEvent SequenceOver;

    virtual protected void Awake()
    {
        m_Target = gameObject;
    }

    public void ChangeTarget(GameObject p_GO)
    {
        m_Target = p_GO;
    }

    /// <summary>
    /// Any negative index applies the loop flag to all existing sequences without creating new
    /// ones.
    /// </summary>
    public void SetLoop(int p_nSequence, bool p_bLoop)
    {
        if (p_nSequence > -1)
        {
            SetSequencesMinimumNumber(p_nSequence);
            m_Sequences[p_nSequence].Looping = p_bLoop;
        }
        else
        {
            foreach (TweenSequence TS in m_Sequences)
            {
                TS.Looping = p_bLoop;
            }
        }
    }

    public void AddTween(Tween p_Tween, int p_nSequence)
    {
        SetSequencesMinimumNumber(p_nSequence);
        m_Sequences[p_nSequence].AddTween(p_Tween);
    }

    /// <summary>
    /// Pads the list so the index exists: index 2 on an empty list creates three sequences.
    /// </summary>
    protected void SetSequencesMinimumNumber(int p_nSequence)
    {
        while (p_nSequence >= m_Sequences.Count)
        {
            m_Sequences.Add(new TweenSequence());
        }
    }

    /// <summary>
    /// With no target the sequence is not started and stays inactive. An index not yet created
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    virtual public float SequenceStart(int p_nSeq)
    {
		if(m_Target == null)
			return 0;
		return m_Sequences[p_nSeq].Start();
    }

    /// <summary>
    /// Returns the longest total time among all sequences.
    /// </summary>
    virtual public float SequenceStartAll()
    {
        float time = 0;
        for (int i = 0; i < m_Sequences.Count; i++)
        {
            time = Mathf.Max(time, SequenceStart(i));
        }
        return time;
    }

    /// <summary>
    /// The advancement is an absolute time on the sequence's timeline, not a delta.
    /// </summary>
    virtual public void SequenceGoTo(int p_nSeq, float p_nAdvancement)
    {
		if(m_Target == null)
			return;
		
		if(m_Sequences[p_nSeq].Active)
		{
	        if(m_Sequences[p_nSeq].GoTo(m_Target, p_nAdvancement))
			{
				if(SequenceOver != null)
					SequenceOver(this, p_nSeq);
			}
		}
    }

    virtual public void SequenceGoToAll(float p_nAdvancement)
    {
        for (int i = 0; i < m_Sequences.Count; i++)
        {
            SequenceGoTo(i, p_nAdvancement);
        }
    }

    /// <summary>
    /// Advances by a delta added to the sequence's current time.
    /// </summary>
    virtual public void SequenceStep(int p_nSeq, float p_nAdvancement)
    {
		if(m_Target == null)
			return;
		if(m_Sequences[p_nSeq].Active)
		{
	        if(m_Sequences[p_nSeq].Step(m_Target, p_nAdvancement))
			{
				if(SequenceOver != null)
					SequenceOver(this, p_nSeq);
			}
		}
    }

    virtual public void SequenceStepAll(float p_nAdvancement)
    {
        for (int i = 0; i < m_Sequences.Count; i++)
        {
            SequenceStep(i, p_nAdvancement);
        }
    }

    virtual public void SequenceStop(int p_nSeq)
    {
        m_Sequences[p_nSeq].Stop();
    }

    virtual public void SequenceStopAll()
    {
        for (int i = 0; i < m_Sequences.Count; i++)
        {
            m_Sequences[i].Stop();
        }
    }

    public bool IsActiveAny()
    {
        for (int i = 0; i < m_Sequences.Count; i++)
        {
            if (IsActive(i))
                return true;
        }
        return false;
    }

    /// <summary>
    /// -1 asks whether any sequence is active; other negative indexes throw.
    /// </summary>
    public bool IsActive(int p_nIndex)
    {
        if (p_nIndex != -1)
            return m_Sequences[p_nIndex].Active;
        else
        {
            foreach (TweenSequence TS in m_Sequences)
            {
                if (TS.Active)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Out-of-range indexes return 0 instead of throwing.
    /// </summary>
    public float PercentExecution(int p_nIndex)
    {
        if (p_nIndex < 0 || p_nIndex >= m_Sequences.Count)
            return 0;
        return m_Sequences[p_nIndex].PercentExecution;
    }
}
