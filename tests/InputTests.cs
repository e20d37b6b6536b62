/*
 * Builds a bare scene by hand, a camera looking straight down and objects with colliders at chosen
 * world points, to check how InputWrapper hands touch events to its listeners. Table turns a world
 * point into GUI coordinates and taps there. Recorder writes each event it gets as a letter, so a
 * test can match the whole sequence with a regex. Each test destroys everything it made and steps
 * one frame before it ends.
 */
using UnityEngine;
using Xunit;

// The table as the Main scene has it (a camera at (0, 30, 0) looking down), made here when the started game has none;
// the tests place their things low on it, where the menu has no button.
public static class Table
{
	// the started game, if any, back at its menu, where no game scene takes the touches
	public static void Quiet()
	{
		Game.Init();
		if(Application.loadedLevelName != string.Empty)
			Game.ToMenu();
	}

	/// <summary>
	/// Returns null when a main camera already exists, so callers destroy only a camera they made
	/// here.
	/// </summary>
	public static GameObject MainCamera()
	{
		if(Camera.main != null)
			return null;
		Camera l_Camera = new GameObject("Main Camera").AddComponent<Camera>();
		l_Camera.orthographicSize = 11;
		l_Camera.transform.position = new Vector3(0, 30, 0);
		// Turning the camera 90 degrees about x from 30 units up makes it look straight down at
		// the plane y = 0, where the tests place their things.
		l_Camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		return l_Camera.gameObject;
	}

	// something to touch: a renderer, a collider and the component
	public static T Thing<T>(string p_sName, Vector3 p_vPosition) where T : Component
	{
		GameObject l_Go = new GameObject(p_sName);
		l_Go.AddComponent<MeshRenderer>();
		l_Go.AddComponent<SphereCollider>();
		l_Go.transform.position = p_vPosition;
		return l_Go.AddComponent<T>();
	}

	/// <summary>
	/// Unity screen points count y from the bottom and GUI points from the top, so y is flipped:
	/// screen y 100 on an 800-pixel screen becomes 700.
	/// </summary>
	public static Vector2 Gui(Vector3 p_vWorld)
	{
		Vector3 l_v = Camera.main.WorldToScreenPoint(p_vWorld);
		return new Vector2(l_v.x, Screen.height - l_v.y);
	}

	// a tap and the frame that tells InputWrapper it is over
	public static void Tap(Vector3 p_vWorld)
	{
		Vector2 l_v = Gui(p_vWorld);
		Host.Tap(l_v.x, l_v.y);
		Host.Step();
	}
}

/// <summary>
/// Records each listener call as a letter: D for down, M followed by the x delta for a move, S for
/// stopped and U for up.
/// </summary>
public class Recorder : MonoBehaviour, InputWrapperListener
{
	public int m_nListeningGroup;
	public string m_sEvents = string.Empty;
	public void IwInputDown(InputWrapperEventArgs args) { m_sEvents += "D"; }
	public void IwInputMove(InputWrapperEventArgs args) { m_sEvents += "M" + args.PositionDelta.x; }
	public void IwInputStopped(InputWrapperEventArgs args) { m_sEvents += "S"; }
	public void IwInputUp(InputWrapperEventArgs args) { m_sEvents += "U"; }
	public int ListeningGroup { get { return m_nListeningGroup; } set { m_nListeningGroup = value; } }
}

public class InputTests
{
	[Fact]
	public void InputWrapperSendsToTheListenerHitOrToTheDefault()
	{
		Table.Quiet();
		GameObject l_Camera = Table.MainCamera();
		Recorder l_Hit = Table.Thing<Recorder>("Hit", new Vector3(-3, 0, -10));
		Recorder l_Other = Table.Thing<Recorder>("Other", new Vector3(3, 0, -10));
		l_Hit.m_nListeningGroup = 1;
		l_Other.m_nListeningGroup = 2;
		Recorder l_Default = new GameObject("Default").AddComponent<Recorder>();
		InputWrapper l_Input = new GameObject("InputWrapper").AddComponent<InputWrapper>();
		// The wrapper listens to groups 0 and 1 only, so Other in group 2 is never called and
		// touches on it go to the default listener instead.
		l_Input.m_nListenerGroups = new int[] { 0, 1 };
		l_Input.m_DefaultListener = l_Default;

		Vector2 l_v = Table.Gui(l_Hit.transform.position);
		Host.TouchDown(l_v.x, l_v.y);
		// The 0.04 s waits give the wrapper time to report the finger as stopped; the pattern
		// allows a second S after the 5-pixel move and before the up.
		Host.Run(0.04f);
		Host.TouchMove(l_v.x + 5, l_v.y);
		Host.Step();
		Host.TouchUp();
		Host.Run(0.04f);
		Assert.Matches("^DSM5S?U$", l_Hit.m_sEvents);

		Table.Tap(l_Other.transform.position);
		// A tap on empty table at x 0 hits no collider and also goes to the default listener.
		Table.Tap(new Vector3(0, 0, -10));
		Assert.Matches("^DS+UDS+U$", l_Default.m_sEvents);
		Assert.Equal(string.Empty, l_Other.m_sEvents);
		foreach(Object l_Object in new Object[] { l_Camera, l_Hit.gameObject, l_Other.gameObject, l_Default.gameObject, l_Input.gameObject })
			Object.Destroy(l_Object);
		Host.Step();
	}

	[Fact]
	public void ChainOfResponsibilityPassesEventsToItsFather()
	{
		Table.Quiet();
		GameObject l_Camera = Table.MainCamera();
		Recorder l_Father = new GameObject("Father").AddComponent<Recorder>();
		l_Father.m_nListeningGroup = 1;
		// The link carries the collider and passes what it gets on to m_Father, which has no
		// collider and is reached only through the link.
		IwChainOfResponsibility l_Link = Table.Thing<IwChainOfResponsibility>("Link", new Vector3(0, 0, -10));
		l_Link.m_Father = l_Father.gameObject;
		InputWrapper l_Input = new GameObject("InputWrapper").AddComponent<InputWrapper>();
		l_Input.m_nListenerGroups = new int[] { 1 };

		Table.Tap(l_Link.transform.position);
		Assert.Matches("^DS+U$", l_Father.m_sEvents);
		// Setting the link's group writes through to the father's group.
		l_Link.ListeningGroup = 3;
		Assert.Equal(3, l_Father.m_nListeningGroup);
		foreach(Object l_Object in new Object[] { l_Camera, l_Father.gameObject, l_Link.gameObject, l_Input.gameObject })
			Object.Destroy(l_Object);
		Host.Step();
	}
}
