/*
 * Tests small 3D display parts one at a time on objects made in each test: a message box with
 * buttons, a number that counts to a new value, a texture-sheet animation, a text whose colour
 * follows a value, and helpers for vectors and rects. Timed parts are advanced with Host.Run and
 * checked at chosen moments, so each assert depends on the frame or transition time that its test
 * sets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Parts3dTests
{
	[Fact]
	public void MessageBoxShowsItsTextsAndAnswersTheButtonTouched()
	{
		Table.Quiet();
		GameObject l_Camera = Table.MainCamera();
		InputWrapper l_Input = new GameObject("InputWrapper").AddComponent<InputWrapper>();
		MessageBox3d l_Box = new GameObject("Box").AddComponent<MessageBox3d>();
		l_Box.m_Btns = new Button3d[] { Table.Thing<Button3d>("Yes", new Vector3(-2, 0, -10)), Table.Thing<Button3d>("No", new Vector3(2, 0, -10)) };
		GameObject l_Text = new GameObject("Text");
		l_Text.AddComponent<MeshRenderer>();
		l_Box.m_Texts = new TextMesh[] { l_Text.AddComponent<TextMesh>() };
		// The chained assignment makes the box the parent of the text and of both buttons.
		l_Text.transform.parent = l_Box.m_Btns[0].transform.parent = l_Box.m_Btns[1].transform.parent = l_Box.transform;
		int l_nAnswer = -1;
		l_Box.OnClick += n => l_nAnswer = n;

		l_Box.Show("Quit?");
		l_Box.TextColors(Color.red);
		// In group 4 the box is not heard by the wrapper, so the tap on No gives no answer; back
		// in group 0 the same tap answers 1, that button's index.
		l_Box.ListeningGroup = 4;
		Table.Tap(l_Box.m_Btns[1].transform.position);
		Assert.Equal(-1, l_nAnswer);
		l_Box.ListeningGroup = 0;
		Table.Tap(l_Box.m_Btns[1].transform.position);
		Assert.Equal(1, l_nAnswer);
		Assert.Equal("Quit?", l_Box.m_Texts[0].text);
		Assert.Equal(Color.red, l_Text.renderer.material.color);
		// After an answer the Yes button is inactive; showing the box again brings it back, since
		// tapping it then answers 0.
		Assert.False(l_Box.m_Btns[0].gameObject.active);
		l_Box.Show("Sure?");
		Table.Tap(l_Box.m_Btns[0].transform.position);
		Assert.Equal(0, l_nAnswer);
		Assert.Equal("Sure?", l_Box.m_Texts[0].text);
		Object.Destroy(l_Camera);
		Object.Destroy(l_Input.gameObject);
		Object.Destroy(l_Box.gameObject);
		Host.Step();
	}

	[Fact]
	public void NumberCountsUpAndDownToItsValue()
	{
		Game.Init();
		Number3dTextured l_Number = new GameObject("Number").AddComponent<Number3dTextured>();
		l_Number.m_TransitionTime = 0.05f;
		Texture[] l_Figures = Enumerable.Range(0, 10).Select(i => (Texture)new Texture2D(1, 1) { name = i.ToString() }).ToArray();
		l_Number.m_Digits = new Number3dTexturedDigit[2];
		for(int i = 0; i < 2; i++)
		{
			l_Number.m_Digits[i] = new GameObject("Digit").AddComponent<Number3dTexturedDigit>();
			// Each digit takes its texture from the ten figures named 0 to 9, so the joined
			// texture names read as the number shown.
			l_Number.m_Digits[i].Numbers = l_Figures;
			l_Number.m_Digits[i].transform.parent = l_Number.transform;
		}
		System.Func<string> l_Shown = () => string.Concat(l_Number.m_Digits.Select(d => d.renderer.material.mainTexture.name));
		Host.Step();

		// a fifth of the way every 0.06 s
		l_Number.Value = 42;
		// Each step adds a fifth of the distance: 42 / 5 is 8.4, so one step shows 08 and two show
		// 16. Going down, 25 / 5 = 5, so one step shows 37.
		Host.Run(0.06f);
		Assert.Equal("08", l_Shown());
		Host.Run(0.08f);
		Assert.Equal("16", l_Shown());
		Host.Run(0.3f);
		Assert.Equal("42", l_Shown());
		l_Number.Value = 17;
		Host.Run(0.08f);
		Assert.Equal("37", l_Shown());
		Host.Run(0.3f);
		Assert.Equal("17", l_Shown());
		Object.Destroy(l_Number.gameObject);
		Host.Step();
	}

	[Fact]
	public void PlaneAnimationLoopsCascadesAndEnds()
	{
		Game.Init();
		GameObject l_Go = new GameObject("Anim");
		l_Go.AddComponent<MeshRenderer>();
		Plane2dAnim l_Anim = l_Go.AddComponent<Plane2dAnim>();
		// Three animations of 4, 2 and 2 frames; the tile scale of .25 by 1/3 fits four frames
		// across and the three animations down.
		l_Anim.m_nAnimationFrames = new int[] { 4, 2, 2 };
		l_Anim.m_bAnimationLooping = new bool[] { true, false, false };
		l_Anim.m_bAnimationCascade = new bool[] { false, true, false };
		l_Anim.m_nFrameTime = 0.1f;
		int l_nLoops = 0, l_nEnds = 0;
		l_Anim.LoopOver += s => l_nLoops++;
		l_Anim.AnimationOver += s => l_nEnds++;
		Host.Step();
		Material l_Material = l_Go.renderer.material;
		Assert.Equal(new Vector2(.25f, 1 / 3f), l_Material.mainTextureScale);

		l_Anim.Play = true;
		// At 0.25 s, with 0.1 s frames, the looping first animation is on frame 2: x offset 2 ×
		// .25 = .5, on the top row at y 1 - 1/3.
		Host.Run(0.25f);
		Assert.Equal(new Vector2(.5f, 1 - 1 / 3f), l_Material.mainTextureOffset);
		// By 0.45 s four frames have passed, so the loop wraps back to frame 0 and LoopOver fires
		// once.
		Host.Run(0.2f);
		Assert.Equal(0, l_Anim.Frame);
		Assert.Equal(1, l_nLoops);

		// Animation 1 does not loop but cascades, so after its two frames it hands over to
		// animation 2 on the bottom row at y 0. That animation neither loops nor cascades, so it
		// clears Play and fires AnimationOver.
		l_Anim.AnimId = 1;
		Host.Run(0.25f);
		Assert.Equal(2, l_Anim.AnimId);
		Assert.Equal(0, l_Material.mainTextureOffset.y, 3);
		Host.Run(0.2f);
		Assert.False(l_Anim.Play);
		Assert.Equal(1, l_nEnds);
		Object.Destroy(l_Go);
		Host.Step();
	}

	[Fact]
	public void TextColourFollowsTheValueAndBlinksAtTheEnd()
	{
		Game.Init();
		GameObject l_Go = new GameObject("Timer");
		l_Go.AddComponent<MeshRenderer>();
		TextMesh l_Text = l_Go.AddComponent<TextMesh>();
		TextColor3d l_Colour = l_Go.AddComponent<TextColor3d>();
		Host.Step();

		l_Colour.SetValue(9, "00");
		// The value is padded to the given format, so 9 with 00 reads 09.
		Assert.Equal("09", l_Text.text);
		Assert.Equal(Color.green, l_Go.renderer.material.color);
		l_Colour.SetValue(4, "0");
		Assert.Equal(Color.yellow, l_Go.renderer.material.color);
		l_Colour.SetValue(2, "0");
		Host.Run(0.2f);
		Assert.Equal(Color.red, l_Go.renderer.material.color);
		// from red towards black and back, three times a second
		l_Colour.SetValue(1, "0");
		Host.Run(0.2f);
		// The red channel is 0.46 at 0.2 s into the blink and 0.12 at 0.4 s.
		Assert.Equal(0.46f, l_Go.renderer.material.color.r, 2);
		Host.Run(0.2f);
		Assert.Equal(0.12f, l_Go.renderer.material.color.r, 2);
		Object.Destroy(l_Go);
		Host.Step();
	}

	[Fact]
	public void MathAndOverrideHelpers()
	{
		Rect l_Rect = new Rect(10, 20, 100, 50);
		// LinearProduct multiplies component by component: (1, 2) and (3, 4) give (3, 8).
		Assert.Equal(new Vector2(3, 8), MathCommon.LinearProduct(new Vector2(1, 2), new Vector2(3, 4)));
		Assert.Equal(new Vector3(4, 10, 18), MathCommon.LinearProduct(new Vector3(1, 2, 3), new Vector3(4, 5, 6)));
		// Inflating by .5 keeps the centre (60, 45) and halves the size from 100 x 50 to 50 x 25,
		// which puts the corner at (35, 32.5).
		Assert.True(new Rect(35, 32.5f, 50, 25) == OverrideCommon.Rect_Inflate(l_Rect, .5f));
		Assert.Equal(new Vector2(100, 50), OverrideCommon.Rect_Vector_Size(l_Rect));
		Assert.Equal(new Vector2(10, 20), OverrideCommon.Rect_Vector_Position(l_Rect));
		Assert.Equal(new float[] { 1, 2 }, OverrideCommon.Vector_Float(new Vector2(1, 2)));
		Assert.Equal(new float[] { 1, 2, 3 }, OverrideCommon.Vector_Float(new Vector3(1, 2, 3)));
		Assert.Equal(new float[] { 1, 2, 3, 4 }, OverrideCommon.Vector_Float(new Vector4(1, 2, 3, 4)));
	}
}
