/*
 * Holds only eTween, an enum of four tween kinds.
 */
using UnityEngine;

public static class TweenCombo
{
	public enum eTween {Color, NoColor, Rotation, Scale}
}
