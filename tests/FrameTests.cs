/*
 * Tests the GUI frame widgets inside a Frame2dManager, driven by taps through Host. Each check
 * reads Host.Draws for the kind, text, rect or background that was drawn. Each test first calls
 * Table.Quiet, builds its frames with Frame and Manager, and destroys the manager at the end so
 * later tests see no leftover frames.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

// The frames as a scene places them: in a Frame2dManager that draws them, low on the screen, where the menu has nothing.
public class FrameTests
{
	/// <summary>
	/// Makes a frame on a new GameObject named after its text, with pixel coordinates x, y, w and
	/// h.
	/// </summary>
	static T Frame<T>(string p_sText, float x, float y, float w, float h) where T : FrameTxtImg
	{
		T l_Frame = new GameObject(p_sText).AddComponent<T>();
		l_Frame.m_Text = p_sText;
		l_Frame.m_Coordinates = new Rect(x, y, w, h);
		return l_Frame;
	}

	/// <summary>
	/// Parents every frame to the new manager and steps once, so the frames are drawn before the
	/// first tap.
	/// </summary>
	static T Manager<T>(params Frame[] p_Frames) where T : Frame2dManager
	{
		T l_Manager = new GameObject("Manager").AddComponent<T>();
		l_Manager.m_Frames = p_Frames;
		foreach(Frame l_Frame in p_Frames)
			l_Frame.transform.parent = l_Manager.transform;
		Host.Step();
		return l_Manager;
	}

	static GuiDraw Drawn(string p_sText)
	{
		return Host.Draws.Find(d => d.Text == p_sText);
	}

	/// <summary>
	/// Steps after Destroy so the object is gone before the next test runs.
	/// </summary>
	static void Destroy(Object p_Object)
	{
		Object.Destroy(p_Object);
		Host.Step();
	}

	/// <summary>
	/// The manager draws the drop-down after its own frames, so the open list's rows show up in
	/// Host.Draws.
	/// </summary>
	class DropdownMenu : Frame2dManager
	{
		protected override void OnGUI()
		{
			base.OnGUI();
			((FrameDropdownList)m_Frames[0]).DrawDropdown();
		}
	}

	[Fact]
	public void ButtonClicksUnlessDisabled()
	{
		Table.Quiet();
		FrameBtn l_Btn = Frame<FrameBtn>("Btn", 10, 530, 60, 30);
		FrameBtn2State l_Btn2 = Frame<FrameBtn2State>("Btn2", 80, 530, 60, 30);
		l_Btn2.m_StyleDisabled.normal.background = new Texture2D(1, 1) { name = "Off" };
		int l_nClicks = 0;
		l_Btn.OnClick += s => l_nClicks++;
		l_Btn2.OnClick += s => l_nClicks += 10;
		Frame2dManager l_Manager = Manager<Frame2dManager>(l_Btn, l_Btn2);

		// (40,545) and (110,545) hit the two buttons, adding 1 and 10. (40,600) is below both
		// buttons, so the total is 11.
		Host.Tap(40, 545);
		Host.Tap(110, 545);
		Host.Tap(40, 600);
		Assert.Equal(11, l_nClicks);
		l_Btn2.State = FrameBtn2State.eState.Disabled;
		Host.Tap(110, 545);
		Assert.Equal(11, l_nClicks);
		// A disabled two-state button ignores taps and is drawn as a Label with its disabled
		// background.
		Assert.Equal("Label", Drawn("Btn2").Kind);
		Assert.Equal("Off", Drawn("Btn2").Background);
		Destroy(l_Manager.gameObject);
	}

	[Fact]
	public void ToggleTurnsAndGroupKeepsOneChoice()
	{
		Table.Quiet();
		FrameBtnToggle l_Toggle = Frame<FrameBtnToggle>("T", 10, 530, 60, 30);
		FrameBtnToggle[] l_Group = { Frame<FrameBtnToggle>("A", 10, 580, 60, 30), Frame<FrameBtnToggle>("B", 80, 580, 60, 30) };
		FrameBtnToggleGroup l_Choice = new GameObject("Group").AddComponent<FrameBtnToggleGroup>();
		l_Choice.m_Group = l_Group;
		foreach(FrameBtnToggle l_In in l_Group)
		{
			l_In.m_bSelfTurnOff = false;
			l_In.transform.parent = l_Choice.transform;
		}
		int l_nChoices = 0;
		l_Choice.OnClick += s => l_nChoices++;
		Frame2dManager l_Manager = Manager<Frame2dManager>(l_Toggle, l_Choice);

		// Each tap flips the lone toggle between Disabled and Normal.
		Host.Tap(40, 545);
		Assert.Equal(FrameBtn2State.eState.Disabled, l_Toggle.State);
		Host.Tap(40, 545);
		Assert.Equal(FrameBtn2State.eState.Normal, l_Toggle.State);

		// With self turn-off off, tapping A twice leaves choice 0. Tapping B then gives 1, with B
		// in the Disabled state and A in Normal. Only two of the three taps raise OnClick.
		Host.Tap(40, 595);
		Host.Tap(40, 595);
		Assert.Equal(0, l_Choice.m_nValue);
		Host.Tap(110, 595);
		Assert.Equal(1, l_Choice.m_nValue);
		Assert.Equal(2, l_nChoices);
		Assert.Equal(FrameBtn2State.eState.Normal, l_Group[0].State);
		Assert.Equal(FrameBtn2State.eState.Disabled, l_Group[1].State);
		Destroy(l_Manager.gameObject);
	}

	[Fact]
	public void DropdownListOpensAndChooses()
	{
		Table.Quiet();
		FrameDropdownList l_List = Frame<FrameDropdownList>("List", 10, 530, 140, 30);
		l_List.m_DropdownCoords = new Rect(10, 565, 140, 150);
		l_List.m_DropdownSkin = ScriptableObject.CreateInstance<GUISkin>();
		DropdownMenu l_Menu = Manager<DropdownMenu>(l_List);
		l_List.Init("One", "Two", "Three");
		int l_nChosen = -1;
		l_List.ChangedSelection += n => l_nChosen = n;

		// Rows of 30 pixels start at the drop-down's y of 565, so the rows sit at 565, 595 and
		// 625, and "Three" is the third.
		Host.Tap(80, 545);
		Assert.True(l_List.Open);
		Assert.Equal("10,625,140,30", Drawn("Three").Rect.ToString());
		// y 640 lies in the 625–655 row, which selects index 2. The list closes and only the
		// chosen text is drawn, at the list's own rect.
		Host.Tap(80, 640);
		Host.Step();
		Assert.Equal(2, l_nChosen);
		Assert.False(l_List.Open);
		Assert.Null(Drawn("One"));
		Assert.Equal("10,530,140,30", Drawn("Three").Rect.ToString());
		Destroy(l_Menu.gameObject);
	}

	[Fact]
	public void InputTakesTextAndMasksPassword()
	{
		Table.Quiet();
		FrameInput l_Name = Frame<FrameInput>(string.Empty, 10, 530, 140, 30);
		FrameInput l_Password = Frame<FrameInput>(string.Empty, 10, 570, 140, 30);
		l_Password.IsPassword = true;
		l_Password.MaxLenght = 4;
		Frame2dManager l_Manager = Manager<Frame2dManager>(l_Name, l_Password);

		// Text typed after tapping a field goes into that field.
		Host.Tap(80, 545);
		Host.Type("Ada");
		Host.Step();
		Host.Tap(80, 585);
		Host.Type("secret");
		Host.Step();
		Assert.Equal("Ada", l_Name.m_Text);
		// MaxLenght 4 cuts "secret" to "secr", which is drawn as a PasswordField of four stars.
		Assert.Equal("secr", l_Password.m_Text);
		Assert.Equal("TextField", Drawn("Ada").Kind);
		Assert.Equal("PasswordField", Drawn("****").Kind);
		Destroy(l_Manager.gameObject);
	}

	[Fact]
	public void PopupShowsItsButtonsAndCallsBack()
	{
		Table.Quiet();
		// Percent coordinates are fractions of a 480×720 screen. (0, .75, .3, .25) gives
		// 0,540,144,180.
		FramePopup l_Popup = Frame<FramePopup>("Sure?", 0, 0, 0, 0);
		l_Popup.m_bUsePercentCoordinates = true;
		l_Popup.m_PercentCoordinates = new Rect(0, .75f, .3f, .25f);
		l_Popup.m_Buttons = new FramePopup.FramePopupBtn[] {
			new FramePopup.FramePopupBtn { m_sText = "Yes", m_PercentCoords = new Rect(0, .5f, .5f, .5f) },
			new FramePopup.FramePopupBtn { m_sText = "No", m_PercentCoords = new Rect(.5f, .5f, .5f, .5f) },
			new FramePopup.FramePopupBtn { m_sText = "Info", m_PercentCoords = new Rect(0, 0, 1, .5f) } };
		Frame2dManager l_Manager = Manager<Frame2dManager>(l_Popup);
		// The popup is not drawn until Pop is called.
		Assert.Null(Drawn("Sure?"));

		string l_sAnswer = string.Empty;
		l_Popup.Pop(() => l_sAnswer += "yes", () => l_sAnswer += "no");
		Host.Step();
		Assert.Equal("0,540,144,180", Drawn("Sure?").Rect.ToString());
		// Given two callbacks, the third button, Info, is drawn as a Label.
		Assert.Equal("Label", Drawn("Info").Kind);
		// Button percents are fractions of the popup's own rect. For No, x is 0 + .5×144 = 72 and
		// y is 540 + .5×180 = 630, with a size of 72 by 90.
		Assert.Equal("72,630,72,90", Drawn("No").Rect.ToString());
		// The tap lands inside No and runs the second callback. The popup is gone at the next
		// step.
		Host.Tap(100, 680);
		Assert.Equal("no", l_sAnswer);
		Host.Step();
		Assert.Null(Drawn("Sure?"));
		Destroy(l_Manager.gameObject);
	}

	[Fact]
	public void ProgressBarsFillInTheirDirection()
	{
		Table.Quiet();
		ProgressBar[] l_Bars = { Frame<ProgressBar>("H", 10, 530, 100, 50), Frame<ProgressBar>("D", 120, 530, 100, 50), Frame<ProgressBar>("U", 230, 530, 100, 50) };
		l_Bars[1].MyDirection = ProgressBar.Direction.downwards;
		l_Bars[2].MyDirection = ProgressBar.Direction.upwards;
		Frame2dManager l_Manager = Manager<Frame2dManager>(l_Bars);

		// A Value of 5 fills half of each bar. The horizontal bar is 50 wide, the downward bar is
		// 25 high from the top, and the upward bar is 25 high from the bottom, at 530 + 25 = 555.
		foreach(ProgressBar l_Bar in l_Bars)
			l_Bar.Value = 5;
		// SetColor fills the bar's background texture with the colour.
		l_Bars[0].SetColor(Color.red);
		Host.Step();
		Assert.Equal(Color.red, l_Bars[0].m_Style.normal.background.GetPixels()[0]);
		Assert.Equal("10,530,50,50", Drawn("H").Rect.ToString());
		Assert.Equal("120,530,100,25", Drawn("D").Rect.ToString());
		Assert.Equal("230,555,100,25", Drawn("U").Rect.ToString());
		// A Percent of 2 sets Value to 10 and restores the full 100×50 rect.
		l_Bars[2].Percent = 2;
		Assert.Equal(10, l_Bars[2].Value);
		Assert.Equal("230,530,100,50", l_Bars[2].m_Coordinates.ToString());
		Destroy(l_Manager.gameObject);
	}

	[Fact]
	public void StyleAssignStylesAllButTheExcluded()
	{
		Table.Quiet();
		GameObject l_Box = new GameObject("Box");
		FrameBtn2State l_Styled = Frame<FrameBtn2State>("Styled", 0, 0, 10, 10);
		FrameTxtImg l_Excluded = Frame<FrameTxtImg>("Excluded", 0, 0, 10, 10);
		l_Styled.transform.parent = l_Excluded.transform.parent = l_Box.transform;
		GameObject l_Go = new GameObject("StyleAssign");
		// The components are set up while the object is inactive. Styling happens when it is
		// activated.
		l_Go.active = false;
		StyleAssign l_Assign = l_Go.AddComponent<StyleAssign>();
		l_Assign.m_Containers = new GameObject[] { l_Box };
		l_Assign.m_ExcludeList.Add(l_Excluded);
		l_Assign.m_Style.normal.background = new Texture2D(1, 1) { name = "Skin" };
		l_Go.active = true;

		Assert.Equal("Skin", l_Styled.m_Style.normal.background.name);
		// A styled frame gets a copy of m_Style but shares the same m_StyleDisabled. An excluded
		// frame keeps its own style.
		Assert.NotSame(l_Assign.m_Style, l_Styled.m_Style);
		Assert.Same(l_Assign.m_StyleDisabled, l_Styled.m_StyleDisabled);
		Assert.Null(l_Excluded.m_Style.normal.background);
		Object.Destroy(l_Go);
		Destroy(l_Box);
	}

	[Fact]
	public void FramesTakeScreenPercentsFromFrameLoaderAndEnforceRatio()
	{
		Table.Quiet();
		GameObject l_Camera = Table.MainCamera();
		// FrameLoader's private static Positions table is read by reflection. A loader is made
		// only when the table is empty, and only that case is undone at the end.
		Hashtable l_Positions = (Hashtable)typeof(Main).Assembly.GetType("FrameLoader").GetField("Positions", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		GameObject l_Loader = null;
		if(l_Positions.Count == 0)
			(l_Loader = new GameObject("FrameLoader")).AddComponent(typeof(Main).Assembly.GetType("FrameLoader"));
		FrameTxtImg l_Known = Frame<FrameTxtImg>("MenuNormal", 0, 0, 0, 0);
		FrameTxtImg l_Missing = Frame<FrameTxtImg>("NoSuchFrame", 0, 0, 0, 0);
		l_Known.m_bUsePercentCoordinates = l_Missing.m_bUsePercentCoordinates = true;
		l_Missing.m_vRatioEnforce = new Vector2(1, 1);
		string l_sErrors = string.Empty;
		System.Action<string, LogType> l_Log = (s, t) => { if(t == LogType.Error) l_sErrors += s; };
		Host.Logged += l_Log;
		Frame2dManager l_Manager = Manager<Frame2dManager>(l_Known, l_Missing);
		Host.Logged -= l_Log;

		// A known name gets its position from the loader. An unknown name logs an error naming it.
		Assert.Equal("96,158,288,58", Drawn("MenuNormal").Rect.ToString());
		// With a 1:1 ratio enforced, the unknown frame becomes a square the width of the screen,
		// 480. It is centred at (720 − 480) / 2 = 120.
		Assert.Equal("0,120,480,480", Drawn("NoSuchFrame").Rect.ToString());
		Assert.Contains("NoSuchFrame", l_sErrors);
		if(l_Loader != null)
		{
			Object.Destroy(l_Loader);
			l_Positions.Clear();
		}
		Object.Destroy(l_Camera);
		Destroy(l_Manager.gameObject);
	}
}
