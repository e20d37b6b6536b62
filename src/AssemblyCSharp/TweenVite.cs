using UnityEngine;

public static class TweenVite
{
	public enum eTween {Scale}
}
