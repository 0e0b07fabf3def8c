/*
 * Stand-in for the Unity engine (not Unity's code): logging, input, files, settings, physics,
 * rendering, particles, audio, animation, sprites and resources. Rendering, audio and physics keep
 * only the state the scripts set and read: nothing is drawn or heard, and no collider exists for a
 * ray to hit. Input is whatever the host sets.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogException(Exception e) { Console.Error.WriteLine(e); }
	}

	public enum KeyCode { LeftShift, RightShift, LeftControl }

	/// <summary>No device is read: keys and buttons are held, pressed or released by the host.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];

		public static void SetKey(KeyCode key, bool isHeld) { if (isHeld) keys.Add(key); else keys.Remove(key); }
		public static void SetMouseButton(int button, bool isHeld, bool wentDown, bool wentUp)
		{
			held[button] = isHeld; down[button] = wentDown; up[button] = wentUp;
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public static class Application
	{
		static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Game");
		/// <summary>The folder for saves; the host may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(path); return path; }
			set { path = value; }
		}
	}

	public static class RenderSettings
	{
		public static float fogDensity = 0.01f;
		public static float reflectionIntensity = 1f;
	}

	public static class QualitySettings
	{
		public static float shadowDistance = 150f;
		public static float shadowCascade2Split = 0.33f;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	/// <summary>The stand-in scene has no colliders, so every cast misses.</summary>
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	/// <summary>Plays for duration seconds of game time after Play; nothing is drawn.</summary>
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float duration = 1f;
		float playUntil = -1f;
		public bool isPlaying { get { return Time.time < playUntil; } }
		public void Play() { playUntil = Time.time + duration; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	/// <summary>Keeps the playing state only; nothing is heard.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public bool isPlaying { get; private set; }
		public AnimationState this[string clipName]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(clipName, out s)) states[clipName] = s = new AnimationState();
				return s;
			}
		}
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Holds the bytes it was given; they are not decoded.</summary>
	public class Texture2D : Object
	{
		public int width, height;
		byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, pixelsPerUnit = pixelsPerUnit, name = texture.name };
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>Loads text assets from the Resources folder beside the program.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
			return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = path };
		}
	}

	/// <summary>Nothing is rendered, so a capture writes an empty placeholder file.</summary>
	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename) { File.WriteAllBytes(filename, new byte[0]); }
	}
}
