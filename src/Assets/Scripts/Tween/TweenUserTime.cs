/*
 * Steps every sequence by the fixed timestep and disables itself once none are active.
 */
using UnityEngine;

public class TweenUserTime : TweenUser
{
    public override float SequenceStart(int p_nLoop)
    {
        enabled = true;
        return base.SequenceStart(p_nLoop);
    }

    void FixedUpdate()
    {
        SequenceStepAll(Time.fixedDeltaTime);
        enabled = IsActiveAny();
    }
}
