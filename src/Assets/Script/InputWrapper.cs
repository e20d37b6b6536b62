/*
 * Tracks up to m_nInputSeguiti pointers and, each FixedUpdate, turns each one's pressed state into
 * a Down, Move, Stopped or Up event for a listener. Pointers are touches on Android and iPhone and
 * mouse buttons elsewhere. On a new press, a ray from the main camera picks the nearest hit whose
 * InputWrapperListener belongs to an accepted group. That listener stays bound to the input until
 * release; otherwise m_DefaultListener gets the events. IsInputPressed supplies each input's
 * position and delta.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class InputWrapper : MonoBehaviour
{
    public InputWrapperListener m_DefaultListener;
    public bool DebugWrite;
    /// <summary>
    /// Listening groups this wrapper accepts; the default is a single group 0.
    /// </summary>
    public int[] m_nListenerGroups = new int[1];
    /// <summary>
    /// Clamped in Start to 1..3 on desktop or 1..5 on mobile, so 7 on Android becomes 5 and 0
    /// becomes 1.
    /// </summary>
    public int m_nInputSeguiti = 1 ;

    protected bool[] m_bInputPressed;
    protected Vector2[] m_vInputLatestPosition;

    protected enum eEventCast { Up, Down, Move, Stopped };
    /// <summary>
    /// Scratch field: FixedUpdate loads each input's bound listener into it before GetCollision and
    /// SendEvent, then stores it back.
    /// </summary>
    protected InputWrapperListener m_HitListener;
    protected InputWrapperListener[] m_HitListeners;
    private RaycastComparer m_RaycastComparer = new RaycastComparer();


    protected virtual void Start()
    {
        int InputMax = 3;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            InputMax = 5;
        m_nInputSeguiti = Mathf.Clamp(m_nInputSeguiti, 1, InputMax);
        m_bInputPressed = new bool[m_nInputSeguiti];
        m_vInputLatestPosition = new Vector2[m_nInputSeguiti];
        m_HitListeners = new InputWrapperListener[m_nInputSeguiti];

        for (int i = 0; i < m_nInputSeguiti; i++)
        {
            m_bInputPressed[i] = false;
            m_vInputLatestPosition[i] = Vector2.zero;
        }
    }

    protected virtual void OnGUI()
    {
        if (DebugWrite && m_HitListener != null)
        { GUI.Label(new Rect(200, 0, 100, 20), m_HitListener.ToString());
        }
    }

    protected virtual void FixedUpdate()
    {   
	
		for(int i=0;i<m_nInputSeguiti;i++)
		{
			m_HitListener = m_HitListeners[i];
			  InputWrapperEventArgs args = new InputWrapperEventArgs();
			
			args.InputNum = i;

			bool bInputPressed = IsInputPressed(i, ref args.PositionNew, ref args.PositionDelta);
	
	        if (!bInputPressed)
	        {
	            // Up fires only on the transition out of a pressed state.
	            if (m_bInputPressed[i])
	                SendEvent(eEventCast.Up, args);
	        }
	        else
	        {
	            if (m_bInputPressed[i])
	            {
	                // Passes false, so the bound listener is kept and a drag keeps reporting to it
	                // even off its collider.
	                GetCollision(ref args,i, false);
	                	if (args.PositionDelta != Vector2.zero)
			                SendEvent(eEventCast.Move, args);
					else
			                SendEvent(eEventCast.Stopped, args);
	            }
	            else
	            {
	                // A new press is the only place where a listener gets chosen.
	                GetCollision(ref args, i, true);
	                SendEvent(eEventCast.Down, args);
	            }
	        }
	
	
			m_vInputLatestPosition[i] = args.PositionNew;
			m_bInputPressed[i] = bInputPressed;
			m_HitListeners[i] = m_HitListener;
		
		}
    }
   
   
    /// <summary>
    /// On mobile returns the touch count; elsewhere counts held mouse buttons 0..m_nInputSeguiti-1.
    /// </summary>
    protected int GetNumInputs()
    {
        int NumInput = 0;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return Input.touchCount;
        }


        else
        {
            for (int i = 0; i < m_nInputSeguiti; i++)
            {
                if (Input.GetMouseButton(i))
                {
                    NumInput++;
                }
            }
        }
        return NumInput;

    }
    // InputNum = Per chi ha piu' di un input, l'input da verificare
    protected void GetCollision(ref InputWrapperEventArgs p_Args, int p_nInput, bool p_bSetListener)
    {
        Vector2 l_Pos = Vector2.zero;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // p_nInput must be below Input.touchCount, or the indexing throws.
            l_Pos = Input.touches[p_nInput].position;
			
			
        }
        else
        {
            // Every input number shares the single mouse position.
            l_Pos = (Vector2)Input.mousePosition;
        }

        Ray ray = Camera.main.ScreenPointToRay(l_Pos);

		List<RaycastHit> l_HitList = new List<RaycastHit>(Physics.RaycastAll(ray));
		
		// When the listener is not being set, args get no collision data.
		if (!p_bSetListener)
		{
			return;
		}
		
		// Cleared so a press on nothing, or only on listeners in other groups, falls back to the
		// default listener.
		m_HitListener = null;
		
		if (l_HitList.Count == 0)
		{
			return;
		}
		
		
		// Nearest first; CollidedObj is the nearest collider whether or not it has a listener.
		l_HitList.Sort(m_RaycastComparer);
		p_Args.CollidedObj = l_HitList[0].collider;
		p_Args.CollisionPoint = l_HitList[0].point;
		
		foreach (RaycastHit l_CurHit in l_HitList)
		{
			bool l_bCheckListener = false;
			// Colliders without a listener are skipped and wrong-group listeners are discarded, so
			// the loop settles on the nearest listener in an accepted group.
			m_HitListener = l_CurHit.collider.gameObject.GetComponent("InputWrapperListener") as InputWrapperListener;
			if (m_HitListener != null)
			{
				foreach (int l_nListenerGroup in m_nListenerGroups)
				{
					if (m_HitListener.ListeningGroup == l_nListenerGroup)
					{
						l_bCheckListener = true;
						break;
					}
				}

				if (!l_bCheckListener)
				{
					m_HitListener = null;
					continue;
				}
				else
				{
					break;
				}
			}
		}
    }

    protected void SendEvent(eEventCast p_Event, InputWrapperEventArgs p_Args)
    {
        // The bound hit listener wins over the default; with neither, the event is dropped.
        InputWrapperListener l_Listener=null;
		if(m_HitListener != null){
			l_Listener = m_HitListener;
		}
		else if(m_DefaultListener != null)
		{
			l_Listener = m_DefaultListener;
		}
		
		if(l_Listener != null)
        {
        switch(p_Event)
        {
        case eEventCast.Down :
            l_Listener.IwInputDown(p_Args);
        break;
        case eEventCast.Move :
            l_Listener.IwInputMove(p_Args);
        break;
        case eEventCast.Stopped :
            l_Listener.IwInputStopped(p_Args);
        break;
        case eEventCast.Up :
            l_Listener.IwInputUp(p_Args);
        break;
        }
        }
    }
	
	
	/// <summary>
	/// Orders hits by ascending distance.
	/// </summary>
	private	class RaycastComparer : Comparer<RaycastHit>
	{
		public override int Compare(RaycastHit x, RaycastHit y)
		{
			if (x.distance > y.distance)
			{
				return 1;
			}
			
			if (x.distance < y.distance)
			{
				return -1;
			}
			
			return 0;
		}
	}

}
