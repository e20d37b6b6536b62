using UnityEngine;

public static class TweenPercent
{
	public enum eTween {Scale}
}
