using UnityEngine;

public delegate void EventWithoutParams(object sender);
public delegate void EventAction<T>(T p_Value);
public delegate void EventAction<T1, T2>(T1 p_Value1, T2 p_Value2);
public delegate void FrameEvent(Frame sender);
/// <summary>
/// sequence is the index of the sequence that ended. Frame2dManagerWithTweens treats 0 as opening
/// and any other index as closing.
/// </summary>
public delegate void TweenEvent(TweenUser sender, int sequence);
