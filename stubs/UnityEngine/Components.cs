// Stand-in for UnityEngine's components and assets: Renderer and Material, TextMesh, Animation, AudioSource and
// AudioClip (each sound that starts is told to the host), Camera (orthographic), colliders and Physics (spheres),
// Texture2D (decoded and encoded with SkiaSharp), Font. No rendering: only the state the game reads and sets.
using System;
using System.Collections.Generic;
using SkiaSharp;

namespace UnityEngine
{
	/// <summary>
	/// Texture2D stores its pixels bottom row first and flips rows when it decodes or encodes an
	/// image, so row 0 of the array is the image's bottom edge. CopyTo overrides copy each
	/// component's fields into a clone, and an Animation clone starts with every state disabled.
	/// </summary>
	public enum TextureFormat { ARGB32, RGB24 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		int m_nWidth, m_nHeight;

		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public override int width { get { return m_nWidth; } }
		public override int height { get { return m_nHeight; } }

		void Resize(int w, int h) { m_nWidth = w; m_nHeight = h; m_Pixels = new Color[w * h]; }
		/// <summary>
		/// Coordinates outside the texture are dropped here, while Unity clamps or repeats them
		/// according to the wrap mode.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_nWidth && y < m_nHeight) m_Pixels[y * m_nWidth + x] = color; }
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public void Apply() { }

		public bool LoadImage(byte[] data)
		{
			using (SKBitmap b = SKBitmap.Decode(data))
			{
				if (b == null) return false;
				Resize(b.Width, b.Height);
				for (int y = 0; y < b.Height; y++)
					for (int x = 0; x < b.Width; x++)
					{
						SKColor c = b.GetPixel(x, y);
						m_Pixels[(b.Height - 1 - y) * b.Width + x] = new Color(c.Red / 255f, c.Green / 255f, c.Blue / 255f, c.Alpha / 255f);
					}
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			using (SKBitmap b = new SKBitmap(m_nWidth, m_nHeight, SKColorType.Rgba8888, SKAlphaType.Unpremul))
			{
				for (int y = 0; y < m_nHeight; y++)
					for (int x = 0; x < m_nWidth; x++)
					{
						Color c = m_Pixels[(m_nHeight - 1 - y) * m_nWidth + x];
						b.SetPixel(x, y, new SKColor(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a)));
					}
				using (SKData d = b.Encode(SKEncodedImageFormat.Png, 100)) return d.ToArray();
			}
		}

		static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Material() { }
		public Material(Material source)
		{
			name = source.name; color = source.color; mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset;
		}
		/// <summary>
		/// The property name is ignored, so every name sets the main texture's scale or offset,
		/// while Unity sets the named property.
		/// </summary>
		public void SetTextureScale(string propertyName, Vector2 scale) { mainTextureScale = scale; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Renderer : Component
	{
		internal bool m_bEnabled = true;
		Material m_Material = new Material();
		public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }
		public Material material { get { return m_Material; } set { m_Material = value; } }
		internal override void CopyTo(Component p_Clone, Dictionary<Object, Object> p_Map)
		{
			((Renderer)p_Clone).m_bEnabled = m_bEnabled;
			((Renderer)p_Clone).m_Material = new Material(m_Material);
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		internal override void CopyTo(Component p_Clone, Dictionary<Object, Object> p_Map) { ((TextMesh)p_Clone).text = text; }
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	#region Animation
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		public string name;
		public float length;
		public float speed = 1;
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		public AnimationState this[string name] { get { AnimationState s; return m_States.TryGetValue(name, out s) ? s : null; } }
		public void AddClip(AnimationClip clip, string newName) { m_States[newName] = new AnimationState { name = newName, length = clip.length }; }
		/// <summary>
		/// Play only marks this state enabled and disables the rest; no time passes, unlike Unity's
		/// playback.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in m_States.Values) o.enabled = false;
			s.enabled = true;
			return true;
		}
		public void Stop() { foreach (AnimationState o in m_States.Values) o.enabled = false; }
		internal override void CopyTo(Component p_Clone, Dictionary<Object, Object> p_Map)
		{
			foreach (AnimationState s in m_States.Values)
				((Animation)p_Clone).m_States[s.name] = new AnimationState { name = s.name, length = s.length, speed = s.speed };
		}
	}
	#endregion

	#region Audio
	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return Create(name, lengthSamples, channels, frequency, stream);
		}
	}

	public class AudioSource : Behaviour
	{
		bool m_bPlaying;
		bool m_bPaused;
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		/// <summary>
		/// Stays true until Stop or Pause, even after the clip would have ended, unlike Unity.
		/// </summary>
		public bool isPlaying { get { return m_bPlaying && !m_bPaused; } }
		public void PlayOneShot(AudioClip clip) { Host.Sound(clip); }
		public void Play()
		{
			if (m_bPaused && m_bPlaying) { m_bPaused = false; return; }
			m_bPaused = false;
			m_bPlaying = clip != null;
			Host.Sound(clip);
		}
		public void Stop() { m_bPlaying = false; m_bPaused = false; }
		public void Pause() { m_bPaused = true; }
		internal override void CopyTo(Component p_Clone, Dictionary<Object, Object> p_Map)
		{
			((AudioSource)p_Clone).clip = clip; ((AudioSource)p_Clone).loop = loop; ((AudioSource)p_Clone).volume = volume;
		}
	}
	#endregion

	#region Camera and physics
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		float m_nAspect;

		public static Camera main
		{
			get
			{
				// Returns the first enabled camera, where Unity picks by the MainCamera tag.
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera))) if (((Camera)o).enabled) return (Camera)o;
				return null;
			}
		}
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return m_nAspect > 0 ? m_nAspect : (float)pixelWidth / pixelHeight; } set { m_nAspect = value; } }
		public float GetScreenWidth() { return Screen.width; }

		// screen points in pixels from the bottom-left corner, as Unity's
		public Ray ScreenPointToRay(Vector3 position)
		{
			// Always orthographic, even when orthographic is false, where Unity projects in
			// perspective.
			float h = orthographicSize, w = orthographicSize * aspect;
			Vector3 p = transform.position
				+ transform.right * ((position.x / pixelWidth * 2 - 1) * w)
				+ transform.up * ((position.y / pixelHeight * 2 - 1) * h);
			return new Ray(p, transform.forward);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float h = orthographicSize, w = orthographicSize * aspect;
			Vector3 d = position - transform.position;
			return new Vector3(
				(Vector3.Dot(d, transform.right) / w + 1) / 2 * pixelWidth,
				(Vector3.Dot(d, transform.up) / h + 1) / 2 * pixelHeight,
				Vector3.Dot(d, transform.forward));
		}
		internal override void CopyTo(Component p_Clone, Dictionary<Object, Object> p_Map)
		{
			((Camera)p_Clone).orthographic = orthographic; ((Camera)p_Clone).orthographicSize = orthographicSize;
		}
	}

	public class Collider : Component
	{
		internal bool m_bEnabled = true;
		public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
		internal override void CopyTo(Component p_Clone, Dictionary<Object, Object> p_Map)
		{
			((SphereCollider)p_Clone).center = center; ((SphereCollider)p_Clone).radius = radius; ((SphereCollider)p_Clone).m_bEnabled = m_bEnabled;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		static IEnumerable<SphereCollider> Spheres()
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(SphereCollider)))
				if (((SphereCollider)o).enabled) yield return (SphereCollider)o;
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> l = new List<RaycastHit>();
			// Only sphere colliders are tested and the distance is unbounded. A ray starting
			// inside a sphere hits its far side, which Unity does not report.
			foreach (SphereCollider s in Spheres())
			{
				Vector3 oc = ray.origin - s.WorldCenter;
				float r = s.WorldRadius;
				float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r, disc = b * b - c;
				if (disc < 0) continue;
				float t = -b - Mathf.Sqrt(disc);
				if (t < 0) t = -b + Mathf.Sqrt(disc);
				if (t < 0) continue;
				l.Add(new RaycastHit { collider = s, point = ray.origin + ray.direction * t, distance = t });
			}
			return l.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> l = new List<Collider>();
			foreach (SphereCollider s in Spheres())
				if ((s.WorldCenter - position).magnitude <= radius + s.WorldRadius) l.Add(s);
			return l.ToArray();
		}
	}
	#endregion
}
