/*
 * Reports whether pointer p_nInput is held: a touch on Android and iPhone, or a mouse button
 * elsewhere. It also writes the pointer's position and its move since m_vInputLatestPosition.
 */
using UnityEngine;

public partial class InputWrapper
{
	protected bool IsInputPressed(int p_nInput, ref Vector2 p_vPosition, ref Vector2 p_vDelta)
	{
		bool l_bPressed;
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// A touch counts while it exists and has not ended or been canceled; with a single
			// touch, index 1 is not pressed.
			l_bPressed = Input.touchCount > p_nInput && Input.GetTouch(p_nInput).phase != TouchPhase.Ended && Input.GetTouch(p_nInput).phase != TouchPhase.Canceled;
			if (l_bPressed)
				p_vPosition = Input.GetTouch(p_nInput).position;
		}
		else
		{
			l_bPressed = Input.GetMouseButton(p_nInput);
			if (l_bPressed)
				p_vPosition = (Vector2)Input.mousePosition;
		}
		// The delta is always computed, and when nothing is pressed p_vPosition keeps the caller's
		// value.
		p_vDelta = p_vPosition - m_vInputLatestPosition[p_nInput];
		return l_bPressed;
	}
}
