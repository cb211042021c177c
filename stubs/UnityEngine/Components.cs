// Stand-in for the engine's built-in components and assets (UnityEngine): renderers, GUI text,
// camera, audio, particles, materials, textures and skins. Art is blank: a texture is a name.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; name = source.name; }
		public void SetTexture(string propertyName, Texture texture) { }
	}

	public class Texture : Object { }

	public class Font : Object
	{
		public Material material = new Material();
	}

	public enum TextAnchor { UpperLeft, UpperRight }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public Font font = new Font();
		public GUIStyle label = new GUIStyle();
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component { }

	/// <summary>Text drawn on the screen; its transform's x and y are viewport fractions.</summary>
	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public int fontSize;
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>Plain perspective projection to pixels; z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Quaternion r = transform.rotation;
			Vector3 p = new Quaternion(-r.x, -r.y, -r.z, r.w) * (position - transform.position);
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360) * p.z;
			return new Vector3((p.x / (h * Screen.width / Screen.height) + 1) / 2 * Screen.width, (p.y / h + 1) / 2 * Screen.height, p.z);
		}
	}

	public class ParticleAnimator : Component
	{
		Color[] colors = new Color[5];

		/// <summary>A copy each way, as in the engine: only assigning it back changes the animator.</summary>
		public Color[] colorAnimation
		{
			get { return (Color[])colors.Clone(); }
			set { colors = (Color[])value.Clone(); }
		}
	}

	public class AudioClip : Object
	{
		public float length = 0.5f;
	}

	/// <summary>No sound device here: playing prints the clip's name and the listener's volume.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { Console.WriteLine("sound: " + clip.name + " at volume " + AudioListener.volume); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
