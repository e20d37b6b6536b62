/*
 * Base tween that caches the target's Frame component when the tween starts, before running the
 * shared base start logic.
 */
using UnityEngine;

public abstract class TweenFrame : Tween
{
    protected Frame m_TargetFrame;
	protected TweenFrame () {}
    override public void SetStartConditions(GameObject p_Go)
    {
        m_TargetFrame = p_Go.GetComponent(typeof(Frame)) as Frame;
        base.SetStartConditions(p_Go);
    }
}
