/*
 * Checks the scrolling lists built on TweenListPilot: a list of 2D frames moved from code, and
 * three kinds of rotating planes that follow a three-point path and turn when dragged. Planes are
 * cloned from the template that Template makes and get 1x1 pictures named after their index, so a
 * plane's texture name tells which picture it shows. Turn drags across the centre point and waits
 * a second. After that, the selected index and the plane standing at x 0 show where the list
 * stopped.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ListTests
{
	static readonly Vector3 m_vStart = new Vector3(-6, 0, -10);
	/// <summary>
	/// The planes start left of the path and follow three points 3 units apart, with the middle one
	/// at x 0, where the selected plane comes to rest.
	/// </summary>
	static readonly Vector3[] m_vPath = { new Vector3(-3, 0, -10), new Vector3(0, 0, -10), new Vector3(3, 0, -10) };

	static ElementoCatalogo Template()
	{
		GameObject l_Go = Host.Prefab(new GameObject("Plane"));
		l_Go.AddComponent<MeshRenderer>();
		l_Go.AddComponent<SphereCollider>();
		return l_Go.AddComponent<ElementoCatalogo>();
	}

	static Texture2D[] Pictures(int p_nCount)
	{
		// Picture i is named after the number i, so the tests can read back which picture a plane
		// shows.
		return Enumerable.Range(0, p_nCount).Select(i => new Texture2D(1, 1) { name = i.ToString() }).ToArray();
	}

	// drags the plane at the centre 150 pixels to the right and lets the list settle
	static void Turn()
	{
		Vector2 l_v = Table.Gui(m_vPath[1]);
		Host.Drag(l_v.x, l_v.y, l_v.x + 150, l_v.y);
		Host.Run(1);
	}

	/// <summary>
	/// Destroys each item and then the list, and steps once so the objects are gone before the next
	/// case begins.
	/// </summary>
	static void Destroy(TweenListPilot p_List)
	{
		foreach(TweenUser l_Item in p_List.m_Items)
			Object.Destroy(l_Item.gameObject);
		Object.Destroy(p_List.gameObject);
		Host.Step();
	}

	[Fact]
	public void Frame2dListStaysIdleOrScrolls()
	{
		Table.Quiet();
		// The cases are 3 and 6 cells in pixel coordinates, then 4 cells in percent coordinates.
		foreach(int l_nItems in new[] { 3, 6, 4 })
		{
			// four cells in percent coordinates, a tenth of the screen apart: three fit, so they scroll
			bool l_bPercent = l_nItems == 4;
			// The step is the distance from one cell's x to the next.
			float l_nStep = l_bPercent ? 144 : 106;
			int l_nFit = l_bPercent ? 3 : 4;
			TweenListFrame2d l_List = new GameObject("List").AddComponent<TweenListFrame2d>();
			l_List.m_nEmptySpace = l_bPercent ? .1f : 10;
			l_List.m_Items = new TweenUser[l_nItems];
			for(int i = 0; i < l_nItems; i++)
			{
				FrameTxtImg l_Frame = new GameObject("Cell").AddComponent<FrameTxtImg>();
				l_Frame.m_bUsePercentCoordinates = l_bPercent;
				l_Frame.m_PercentCoordinates = new Rect(0, .8f, .2f, .1f);
				l_List.m_Items[i] = l_Frame.gameObject.AddComponent<TweenUser>();
			}
			Host.Step();
			// With 6 cells where 4 fit, 2 cells overflow (212 pixels), and moving by -.25 shifts
			// every cell left by a quarter of that: cell 0 ends at -53 and cell 1 at 53. With 4
			// percent cells where 3 fit, the shift is 144 / 4 = 36.
			l_List.Move(-.25f);
			Host.Run(.6f);
			// four cells fit on the screen: three stay put, six scroll by a quarter of their way
			for(int i = 0; i < l_nItems; i++)
				Assert.Equal(l_nStep * i - (l_nItems > l_nFit ? l_nStep * (l_nItems - l_nFit) / 4 : 0), l_List.m_Items[i].GetComponent<Frame>().m_Coordinates.x, 1);
			// Position reads .75 after Move(-.25) in every case, including the case where the
			// cells stay put.
			Assert.Equal(.75f, l_List.Position, 3);
			Destroy(l_List);
		}
	}

	[Fact]
	public void RotatingPlanesTurnByADragAndSettleOnASelection()
	{
		Table.Quiet();
		GameObject l_Camera = Table.MainCamera();
		InputWrapper l_Input = new GameObject("InputWrapper").AddComponent<InputWrapper>();
		int l_nSelected = -1;

		TweenListRotatingPlanes l_Planes = new GameObject("Planes").AddComponent<TweenListRotatingPlanes>();
		l_Planes.m_Template = Template();
		l_Planes.m_vStartingPosition = m_vStart;
		l_Planes.m_vTraiettoria = m_vPath;
		l_Planes.m_ListType = TweenListPilot.eListType.ScorrimentoContinuo;
		// Selezionato passes the selected index as its second argument, and the handler keeps the
		// latest one.
		l_Planes.Selezionato += (s, n) => l_nSelected = n;
		Host.Step();
		l_Planes.InitList(Pictures(4));
		// With four pictures, a 150-pixel drag to the right selects picture 3, and that plane
		// stands at the path's centre with an x scale of 2.
		Turn();
		Assert.Equal(3, l_nSelected);
		Assert.Equal(0, l_Planes.m_Items[3].transform.position.x, 1);
		Assert.Equal(2, l_Planes.m_Items[3].transform.localScale.x, 1);
		// emptied while it still turns: nothing left to turn, its planes' materials go with them
		string l_sErrors = string.Empty;
		// Keeps only error-level log messages, so the assert below catches errors from planes
		// still turning after their list was emptied.
		System.Action<string, LogType> l_Log = (s, t) => l_sErrors += t == LogType.Error ? s : string.Empty;
		Host.Logged += l_Log;
		Material l_Material = l_Planes.m_Items[0].renderer.material;
		l_Planes.Move(.5f);
		l_Planes.InitList(null);
		Host.Run(.1f);
		Host.Logged -= l_Log;
		Assert.Equal(string.Empty, l_sErrors);
		// Compared with == rather than Assert.Null, because a destroyed Unity object equals null
		// only through Unity's overloaded operator.
		Assert.True(l_Material == null);
		Object.Destroy(l_Planes.gameObject);

		TweenListRotatingPlanesStatic l_Static = new GameObject("Static").AddComponent<TweenListRotatingPlanesStatic>();
		l_Static.m_Template = Template();
		// The static list takes its pictures from m_Disegni and already selects 0 after its first
		// frame, without a call to InitList.
		l_Static.m_Disegni = Pictures(4);
		l_Static.m_vStartingPosition = m_vStart;
		l_Static.m_vTraiettoria = m_vPath;
		l_Static.m_ListType = TweenListPilot.eListType.ScorrimentoContinuo;
		l_Static.Selezionato += (s, n) => l_nSelected = n;
		Host.Step();
		Assert.Equal(0, l_nSelected);
		Turn();
		Assert.Equal(3, l_nSelected);
		Assert.Equal(0, l_Static.m_Items[3].transform.position.x, 1);
		Destroy(l_Static);

		// seven planes show ten pictures: two steps to the right bring the last but one to the centre
		TweenListRotatingPlanesConstant l_Constant = new GameObject("Constant").AddComponent<TweenListRotatingPlanesConstant>();
		l_Constant.m_Template = Template();
		l_Constant.m_Cornice = new GameObject("Cornice");
		l_Constant.m_Cornice.AddComponent<MeshRenderer>();
		l_Constant.m_vStartingPosition = m_vStart;
		l_Constant.m_vTraiettoria = m_vPath;
		l_Constant.m_ListType = TweenListPilot.eListType.ScorrimentoContinuo;
		l_Constant.Selezionato += (s, n) => l_nSelected = n;
		Host.Step();
		l_Constant.InitList(Pictures(10));
		Turn();
		Assert.Equal(8, l_nSelected);
		Assert.Equal("8", l_Constant.m_Items[5].renderer.material.mainTexture.name);
		Assert.Equal(0, l_Constant.m_Items[5].transform.position.x, 1);
		// The frame object is drawn once the selection has settled.
		Assert.True(l_Constant.m_Cornice.renderer.enabled);
		// 10 is one past the last of the ten pictures, so the selection stays at 8.
		l_Constant.SelezioneCorrente = 10;
		Assert.Equal(8, l_Constant.SelezioneCorrente);
		Object.Destroy(l_Constant.m_Cornice);
		Destroy(l_Constant);
		Object.Destroy(l_Input.gameObject);
		Object.Destroy(l_Camera);
		Host.Step();
	}

	[Fact]
	public void ElementoCatalogoRaisesItsEvents()
	{
		Table.Quiet();
		GameObject l_Camera = Table.MainCamera();
		InputWrapper l_Input = new GameObject("InputWrapper").AddComponent<InputWrapper>();
		ElementoCatalogo l_Item = Table.Thing<ElementoCatalogo>("Item", new Vector3(0, 0, -10));
		string l_sEvents = string.Empty;
		l_Item.InputDown += s => l_sEvents += "D";
		l_Item.Rotated += s => l_sEvents += "R" + l_Item.Rotation;
		l_Item.InputUp += s => l_sEvents += "U";

		Vector2 l_v = Table.Gui(l_Item.transform.position);
		Host.Drag(l_v.x, l_v.y, l_v.x + 50, l_v.y);
		Host.Step();
		Assert.Equal("D" + string.Concat(Enumerable.Repeat("R5", 10)) + "U", l_sEvents);
		Assert.Equal(new Vector2(l_v.x + 50, Screen.height - l_v.y), l_Item.m_vLatestPerceivedInput);
		Object.Destroy(l_Camera);
		Object.Destroy(l_Input.gameObject);
		Object.Destroy(l_Item.gameObject);
		Host.Step();
	}
}
