// Plain stand-in for the Unity engine (not Unity's code): camera, audio, rendering state, lights, particles,
// GUI elements and gizmos, as blank placeholders that keep the state the game's scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A perspective camera filling the screen; z of a screen point is the distance along its forward
	/// axis, negative behind it.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get {
				return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>())
					.FirstOrDefault(c => c != null && c.enabled);
			}
		}

		float HalfHeight { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x = pixelWidth * 0.5f * (1f + v.x / (v.z * HalfHeight * aspect));
			float y = pixelHeight * 0.5f * (1f + v.y / (v.z * HalfHeight));
			return new Vector3(x, y, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = (position.x / pixelWidth * 2f - 1f) * position.z * HalfHeight * aspect;
			float y = (position.y / pixelHeight * 2f - 1f) * position.z * HalfHeight;
			return transform.position + transform.rotation * new Vector3(x, y, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
		}
	}

	/// <summary>A blank sound of a given length.</summary>
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Keeps what is playing: Play runs until Stop or Pause, or until the clip's length has passed
	/// (real time) unless it loops. Every clip played is recorded in Engine.Sounds.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing;
		float startedAt;

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); }
		}

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			startedAt = Time.realtimeSinceStartup;
			Engine.Sounds.Add(clip.name);
		}
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Engine.Sounds.Add(clip.name); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { if (clip != null) Engine.Sounds.Add(clip.name); }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>A blank image of a given size.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		Shader(string name) { this.name = name; }

		/// <summary>One shader object per name.</summary>
		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader shader)) shaders[name] = shader = new Shader(name);
			return shader;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; name = shader.name; }

		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.one; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
	}

	/// <summary>Draws nothing; keeps whether it is shown and its materials (one Diffuse material at first).</summary>
	public class Renderer : Component
	{
		Material[] materialList = { new Material(Shader.Find("Diffuse")) };
		public bool enabled = true;

		public Material[] materials { get { return materialList; } set { materialList = value; } }
		public Material material { get { return materialList[0]; } set { materialList[0] = value; } }
		public Material sharedMaterial { get { return materialList[0]; } set { materialList[0] = value; } }
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth = 1f;
		public float endWidth = 1f;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Counts the particles emitted.</summary>
	public class ParticleEmitter : Component
	{
		public int particleCount { get; private set; }
		public void Emit() { Emit(1); }
		public void Emit(int count) { particleCount += count; }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	/// <summary>Gizmos are drawn only in the editor, which this is not.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
