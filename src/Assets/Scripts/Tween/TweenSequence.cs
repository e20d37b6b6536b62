/*
 * Runs a group of tweens in parallel on one target over a shared timeline. Start resets every
 * tween and sets the total time to the longest tween. GoTo, and Step through it, give every tween
 * the same sequence time. Each tween gets SetStartConditions once its delay has passed, and Apply
 * until it is marked ended. Start must run first, because the total time it sets decides when the
 * sequence ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenSequence
{
    protected bool m_bActive;
    protected bool m_bLoop;
    protected List<Tween> m_Tweens = new List<Tween>();
    public bool Active { get { return m_bActive; } }
    public bool Looping { set { m_bLoop = value; } get { return m_bLoop; } }
    float m_nTotalTime;
    float m_nCurrentTime;
    public float PercentExecution { get { return m_nTotalTime > 0 ? m_nCurrentTime / m_nTotalTime : 0; } }

    public TweenSequence()
    { }

    public void AddTween(Tween p_Tween)
    {
        m_Tweens.Add(p_Tween);
    }
    
    public float Start()
    {
        m_bActive = true;
        m_nCurrentTime = 0;
        m_nTotalTime = 0;
        foreach (Tween T in m_Tweens)
        {
            // A Twofold tween counts twice: Delay 1 and Duration 2 give 6.
            m_nTotalTime = Mathf.Max(m_nTotalTime, (T.Delay + T.Duration) * (T.Twofold ? 2 : 1));
            T.ended = false;
            T.started = false;
            T.Elapsed = 0;
        }
        return m_nTotalTime;
    }
    
    public void Stop()
    {
        m_bActive = false;
        foreach (Tween T in m_Tweens)
        {
            T.ended = true;
        }
    }
    
    public bool Step(GameObject p_Target, float p_nTime)
    {
        return GoTo(p_Target, m_nCurrentTime + p_nTime);
    }

    public bool GoTo(GameObject p_Target, float p_nTime)
    {
        m_nCurrentTime = p_nTime;
        // The end flag is taken before wrapping, so a looping sequence still reports each wrap. A
        // non-looping sequence keeps a time past the total, and its tweens receive that time.
        bool bEnded = m_nCurrentTime < 0 || m_nCurrentTime > m_nTotalTime;
        while (m_nCurrentTime < 0) m_nCurrentTime += m_nTotalTime;
        while (m_nCurrentTime > m_nTotalTime && m_bLoop) m_nCurrentTime -= m_nTotalTime;

        foreach (Tween T in m_Tweens)
        {
            T.Elapsed = m_nCurrentTime;
            if (T.Elapsed >= T.Delay)
            {
                if (T.started == false)
                {
                    T.started = true;
                    T.SetStartConditions(p_Target);
                }
                if (T.ended == false)
                {
                    T.Apply();
                }
            }
        }
        if (bEnded)
        {
            // A non-looping sequence becomes inactive, while a looping one stays active and keeps
            // running from the wrapped time.
            m_bActive = m_bLoop;
            return true;
        }
        return false;
    }
}
