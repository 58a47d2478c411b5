// Stand-in for the Unity engine (not the real engine): camera, audio, colliders, renderers,
// materials, textures and particles, blank but for the state the game reads back.
using System;
using System.Linq;

namespace UnityEngine
{
	/// Maps the screen to the world linearly. An orthographic camera spans twice orthographicSize
	/// over the screen's height; a perspective one (looking along +z) spans 2 d tan(fov/2) at the
	/// distance d given as the point's z, so a negative distance mirrors the point through the
	/// camera's axis, as in the engine.
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public bool orthographic = true;
		public float depth;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public int cullingMask = -1;
		public Color backgroundColor;

		public static Camera main
		{
			get
			{
				Camera[] all = FindObjectsOfType<Camera>();
				return all.FirstOrDefault(c => c.tag == "MainCamera" && c.enabled) ?? all.FirstOrDefault(c => c.enabled);
			}
		}
		float Unit(float distance)
		{
			float half = orthographic ? orthographicSize : distance * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
			return 2f * half / Screen.height;
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 p = transform.position;
			float u = Unit(s.z);
			return new Vector3(p.x + (s.x - Screen.width / 2f) * u, p.y + (s.y - Screen.height / 2f) * u, p.z + s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			float u = Unit(w.z - p.z);
			return new Vector3((w.x - p.x) / u + Screen.width / 2f, (w.y - p.y) / u + Screen.height / 2f, w.z - p.z);
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	/// Records only play, stop and volume.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop, mute, playOnAwake;
		public bool isPlaying { get; private set; }
		public float time;
		public void Play() { isPlaying = true; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float v) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int w, int h) { width = w; height = h; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Shader shader;
		public int renderQueue;
		public Material() { }
		public Material(Material m) { mainTexture = m.mainTexture; color = m.color; shader = m.shader; }
		public Material(Shader s) { shader = s; }
		public void SetColor(string n, Color c) { color = c; }
		public Color GetColor(string n) { return color; }
		public void SetFloat(string n, float v) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		/// A unit quad under the object's scale.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public int positionCount;
		public void SetVertexCount(int n) { positionCount = n; }
		public void SetPosition(int i, Vector3 p) { }
		public void SetWidth(float a, float b) { }
		public void SetColors(Color a, Color b) { }
	}

	/// Counts what it is asked to emit.
	public class ParticleEmitter : Component
	{
		public bool emit;
		public bool enabled = true;
		public int particleCount;
		public void Emit() { particleCount++; }
		public void Emit(int n) { particleCount += n; }
		public void ClearParticles() { particleCount = 0; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop;
		public bool playOnAwake = true;
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
		public void Emit(int n) { }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public void SetTrigger(string n) { }
		public void SetBool(string n, bool v) { }
		public void SetInteger(string n, int v) { }
		public void Play(string n) { }
	}
}
