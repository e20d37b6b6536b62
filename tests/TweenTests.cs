/*
 * Runs three sequences on one TweenUserTime. Sequence 0 moves, turns and fades the object
 * together, sequence 1 shrinks it and sequence 2 grows it back. The test checks mid-way and final
 * values, that sequence 0 raises SequenceOver once, and that the component disables itself when it
 * ends.
 */
using UnityEngine;
using Xunit;

public class TweenTests
{
	[Fact]
	public void TweenUserTimeRunsItsSequencesOverFrames()
	{
		Game.Init();
		GameObject l_Go = new GameObject("Tweened");
		l_Go.AddComponent<MeshRenderer>();
		l_Go.renderer.material.color = new Color(0.2f, 0.4f, 0.6f, 1);
		TweenUserTime l_User = l_Go.AddComponent<TweenUserTime>();

		TweenPosition l_Position = new TweenPosition();
		l_Position.Init(new float[] { 1, 2, 3 }, TweenEase.eFunction.Linear, 0.5f, 0, Tween.eTransform.Absolute);
		TweenRotation l_Rotation = new TweenRotation();
		// A relative twofold turn of 60° on y. The test expects it to wait 0.1 s, turn over 0.3 s,
		// then wait again before returning, so at 0.3 s it reads 0.2 / 0.3 × 60 = 40.
		l_Rotation.InitTwofold(new float[] { 0, 60, 0 }, TweenEase.eFunction.Linear, TweenEase.eFunction.Linear, 0.3f, 0.1f, Tween.eTransform.Relative);
		TweenColor l_Color = new TweenColor();
		l_Color.Init(new float[] { -1, -1, -1, 0 }, TweenEase.eFunction.Linear, 0.4f, 0, Tween.eTransform.Absolute);
		// The mask ignores the three -1 entries, so only alpha goes to 0 and the colour keeps 0.2,
		// 0.4, 0.6.
		l_Color.SetIgnoredData(new bool[] { true, true, true, false });
		l_User.AddTween(l_Position, 0);
		l_User.AddTween(l_Rotation, 0);
		l_User.AddTween(l_Color, 0);

		TweenSize l_Shrink = new TweenSize();
		// A proportional −0.5 halves the scale, from 1 to 0.5.
		l_Shrink.Init(new float[] { -.5f, -.5f, -.5f }, TweenEase.eFunction.Linear, 0.1f, 0, Tween.eTransform.Proportional);
		TweenSize l_Bounce = new TweenSize();
		// A proportional +1 doubles 0.5 back to 1, easing with OutBounce.
		l_Bounce.Init(new float[] { 1, 1, 1 }, TweenEase.eFunction.OutBounce, 0.3f, 0, Tween.eTransform.Proportional);
		l_User.AddTween(l_Shrink, 1);
		l_User.AddTween(l_Bounce, 2);

		int l_nOver = 0;
		l_User.SequenceOver += (sender, sequence) => { if(sequence == 0) l_nOver++; };
		l_User.SequenceStart(0);
		Host.Run(0.3f);
		Assert.Equal(0.6f, l_Go.transform.position.x, 2);
		Assert.Equal(40f, l_Go.transform.eulerAngles.y, 1);
		// a twofold tween waits its delay again before it comes back
		Host.Run(0.15f);
		Assert.Equal(60f, l_Go.transform.eulerAngles.y, 1);
		Host.Run(1);

		Assert.Equal(new Vector3(1, 2, 3), l_Go.transform.position);
		// Adding 0.01 before wrapping makes an angle just under 360 read as about 0.
		Assert.Equal(0f, Mathf.Repeat(l_Go.transform.eulerAngles.y + 0.01f, 360), 1);
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0), l_Go.renderer.material.color);
		Assert.Equal(1, l_nOver);
		Assert.False(l_User.enabled);

		l_User.SequenceStart(1);
		Host.Run(0.2f);
		Assert.Equal(new Vector3(.5f, .5f, .5f), l_Go.transform.localScale);
		l_User.SequenceStart(2);
		Host.Run(0.4f);
		Assert.Equal(Vector3.one, l_Go.transform.localScale);
		Object.Destroy(l_Go);
	}
}
