/*
 * Tests tween parts directly. It checks each easing family's curve at the start, end and midpoint,
 * the interpolation curve as intermediate points are added and removed, and a looping sequence on
 * TweenUserTime.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using Xunit;

public class TweenPartsTests
{
	static TweenEase Ease(string p_sName)
	{
		// Builds the ease from an enum member name, so families combine with "In", "Out", "InOut"
		// and "OutIn". A missing name makes Enum.Parse throw and fails the test.
		return new TweenEase((TweenEase.eFunction)Enum.Parse(typeof(TweenEase.eFunction), p_sName));
	}

	[Fact]
	public void EaseFamiliesGoFromZeroToOneAndMeetInTheMiddle()
	{
		string[] l_sFamilies = { "Quad", "Cubic", "Quart", "Quint", "Sine", "Expo", "Circ", "Elastic", "Back", "Bounce" };
		// These are the In values at half time, in the same order as the families, for example
		// 0.5² = 0.25 for Quad and 1 − cos(π/4) ≈ 0.2929 for Sine. Elastic and Back dip below
		// zero.
		float[] l_nInAtHalf = { .25f, .125f, .0625f, .03125f, .2929f, .03025f, .134f, -.015625f, -.0877f, .2344f };
		// Percent takes elapsed time and duration, so Linear at 0.6 of 2 gives 0.3.
		Assert.Equal(.3f, Ease("Linear").Percent(.6f, 2), 4);
		for(int i = 0; i < l_sFamilies.Length; i++)
		{
			TweenEase l_In = Ease("In" + l_sFamilies[i]), l_Out = Ease("Out" + l_sFamilies[i]);
			TweenEase l_InOut = Ease("InOut" + l_sFamilies[i]), l_OutIn = Ease("OutIn" + l_sFamilies[i]);
			foreach(TweenEase l_Ease in new[] { l_In, l_Out, l_InOut, l_OutIn })
			{
				Assert.Equal(0, l_Ease.Percent(0, 2), 2);
				Assert.Equal(1, l_Ease.Percent(2, 2), 2);
			}
			Assert.Equal(l_nInAtHalf[i], l_In.Percent(1, 2), 3);
			// Out mirrors In, so at half time Quad gives 1 − 0.25 = 0.75.
			Assert.Equal(1 - l_nInAtHalf[i], l_Out.Percent(1, 2), 3);
			Assert.Equal(.5f, l_InOut.Percent(1, 2), 3);
			Assert.Equal(.5f, l_OutIn.Percent(1, 2), 3);
			// InOut is symmetric about the midpoint, so its values at a quarter and at three
			// quarters sum to one.
			Assert.Equal(1, l_InOut.Percent(.5f, 2) + l_InOut.Percent(1.5f, 2), 3);
			// OutIn's first half is the Out curve squeezed into half the time and half the height.
			Assert.Equal(l_Out.Percent(1, 2) / 2, l_OutIn.Percent(.5f, 2), 3);
		}
	}

	[Fact]
	public void InterpolationBendsThroughUpToFourPoints()
	{
		// from 0 to 2 through points at 3: the middle nears 3 with every point added
		TweenInterpolation l_Curve = new TweenInterpolation(1);
		l_Curve.m_nValuesEnd[0] = 2;
		// Each added point at 3 halves the remaining gap to 3, starting from the straight-line
		// midpoint 1.
		float[] l_nMiddle = { 1, 2, 2.5f, 2.75f, 2.875f };
		for(int n = 0; n <= 4; n++)
		{
			if(n > 0)
				l_Curve.IntermediateValuesSet(n - 1, new float[] { 3 });
			Assert.Equal(l_nMiddle[n], l_Curve.Compute(.5f)[0], 4);
			Assert.Equal(0, l_Curve.Compute(0)[0], 4);
			Assert.Equal(2, l_Curve.Compute(1)[0], 4);
		}
		// With the first point removed, three points remain, so the midpoint falls back to the
		// three-point value.
		l_Curve.IntermediateValuesRemove(0);
		Assert.Equal(2.75f, l_Curve.Compute(.5f)[0], 4);
	}

	[Fact]
	public void LoopingSequenceStartsOverUntilLoopingStops()
	{
		Game.Init();
		GameObject l_Go = new GameObject("Looped");
		TweenUserTime l_User = l_Go.AddComponent<TweenUserTime>();
		TweenPosition l_Move = new TweenPosition();
		// Moves x to 1 over 0.5 s, linearly.
		l_Move.Init(new float[] { 1, 0, 0 }, TweenEase.eFunction.Linear, 0.5f, 0, Tween.eTransform.Absolute);
		l_User.AddTween(l_Move, 0);
		l_User.SetLoop(0, true);
		int l_nOver = 0;
		l_User.SequenceOver += (s, n) => l_nOver++;
		l_User.SequenceStart(0);

		// At 0.6 s the first pass is over and the restarted pass is 0.1 s in, which gives 0.1 /
		// 0.5 = 0.2.
		Host.Run(0.6f);
		Assert.Equal(0.2f, l_Go.transform.position.x, 1);
		Host.Run(0.3f);
		Assert.Equal(0.8f, l_Go.transform.position.x, 1);
		// SequenceOver is expected to fire at the end of each looped pass, not only the last one.
		Assert.Equal(1, l_nOver);
		// Once looping is off, the running pass ends at 1.0 s and the sequence stops, raising the
		// second SequenceOver.
		l_User.SetLoop(0, false);
		Host.Run(0.3f);
		Assert.Equal(1, l_Go.transform.position.x);
		Assert.Equal(2, l_nOver);
		Assert.False(l_User.IsActive(0));
		Object.Destroy(l_Go);
		Host.Step();
	}
}
