// Engine stand-in (Unity 4 API): built-in components and assets (no renderer, physics or audio device behind them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;
		public Material() { color = Color.white; }
		public Material(Material source) { if (source != null) { foreach (var kv in source.colors) colors[kv.Key] = kv.Value; mainTexture = source.mainTexture; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string property, Color c) { colors[property] = c; }
		public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
		public WrapMode wrapMode;
	}

	public class Texture2D : Texture
	{
		byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		// Reads the size from a PNG or JPEG header; anything else is refused as Unity does.
		public bool LoadImage(byte[] bytes)
		{
			if (bytes == null || bytes.Length < 24) return false;
			if (bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
			{
				width = BigEndian(bytes, 16); height = BigEndian(bytes, 20);
				data = bytes; return true;
			}
			if (bytes[0] == 0xFF && bytes[1] == 0xD8)
			{
				for (int i = 2; i + 9 < bytes.Length;)
				{
					if (bytes[i] != 0xFF) break;
					int marker = bytes[i + 1], len = (bytes[i + 2] << 8) | bytes[i + 3];
					if (marker >= 0xC0 && marker <= 0xC2) { height = (bytes[i + 5] << 8) | bytes[i + 6]; width = (bytes[i + 7] << 8) | bytes[i + 8]; data = bytes; return true; }
					i += 2 + len;
				}
			}
			return false;
		}
		static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
		/// <summary>
		/// This returns the bytes given to LoadImage unchanged, JPEG bytes included, or null if
		/// nothing was loaded. Unity encodes the pixels as PNG instead. Apply does nothing because
		/// no pixels are held.
		/// </summary>
		public byte[] EncodeToPNG() { return data; }
		public void Apply() { }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public byte[] bytes { get { return data; } }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
	}

	public class AudioClip : Object { public float length; }

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		/// <summary>
		/// One Material serves as both material and sharedMaterial. Unity makes a copy for each
		/// renderer the first time material is read, but this stub does not.
		/// </summary>
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// The box is scaled but not rotated, so for a rotated object it differs from Unity's
		/// world-aligned box around the rotated collider.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}
	public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public Vector3 velocity;
		public float mass = 1f;
		bool sleeping;
		public void Sleep() { sleeping = true; velocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// ForceMode and the time step are ignored, as is the position in AddForceAtPosition. Every
		/// call adds force divided by mass straight to velocity.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) { sleeping = false; velocity = velocity + force / mass; } }
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
	}

	public class CharacterJoint : Component { public Rigidbody connectedBody; }

	public class AnimationClip : Object { public WrapMode wrapMode; public float length = 1f; }
	public class AnimationState
	{
		public string name;
		public float speed = 1f, time, length = 1f;
		public WrapMode wrapMode;
		public AnimationClip clip;
	}

	// Clips are named by the animations played on them; playing one lasts its length (1 s) unless it loops.
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly Queue<string> queue = new Queue<string>();
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		AnimationState playing;
		float endsAt;
		/// <summary>
		/// An unknown name gets a new state with a one-second clip, where Unity gives null. Play
		/// likewise returns true for any name, and CrossFade plays at once with no blending.
		/// </summary>
		public AnimationState this[string name] { get { return State(name); } }
		AnimationState State(string name)
		{
			AnimationState s = states.FirstOrDefault(x => x.name == name);
			if (s == null) states.Add(s = new AnimationState { name = name, clip = new AnimationClip { name = name } });
			return s;
		}
		public void AddClip(AnimationClip clip, string name) { State(name).clip = clip; }
		public AnimationClip GetClip(string name) { return states.FirstOrDefault(x => x.name == name)?.clip; }
		public int GetClipCount() { return states.Count; }
		public AnimationClip clip { get { return states.FirstOrDefault()?.clip; } }
		public bool Play() { return states.Count > 0 && Play(states[0].name); }
		public bool Play(string name)
		{
			playing = State(name);
			queue.Clear();
			float speed = Math.Abs(playing.speed) < 1e-4f ? 1e-4f : Math.Abs(playing.speed);
			endsAt = (playing.clip.wrapMode == WrapMode.Loop || wrapMode == WrapMode.Loop) ? float.MaxValue : Time.time + playing.clip.length / speed;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void PlayQueued(string name) { if (isPlaying) queue.Enqueue(name); else Play(name); }
		public void Stop() { playing = null; queue.Clear(); }
		public void Stop(string name) { if (playing != null && playing.name == name) Stop(); }
		public bool IsPlaying(string name) { return isPlaying && playing.name == name; }
		public bool isPlaying
		{
			get
			{
				while (playing != null && Time.time >= endsAt)
				{
					if (queue.Count > 0) Play(queue.Dequeue()); else playing = null;
				}
				return playing != null;
			}
		}
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;
		public string playing;
		public void Play(string state) { playing = state; }
		public void Play(string state, int layer) { playing = state; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop, playOnAwake = true;
		public float volume = 1f, pitch = 1f;
		bool playing;
		/// <summary>
		/// isPlaying stays true after Play, however long the clip, until Pause or Stop is called.
		/// PlayOneShot changes nothing.
		/// </summary>
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Play(ulong delay) { playing = true; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public bool orthographic;
		public int cullingMask = -1;
		/// <summary>
		/// This gives the first active, enabled Camera found, not the one tagged MainCamera as
		/// Unity does.
		/// </summary>
		public static Camera main { get { return Engine.Find<Camera>(); } }
		float Height { get { return orthographic ? orthographicSize : 5f; } }
		float Width { get { return Height * Screen.width / Screen.height; } }
		// A plain orthographic mapping around the camera's position: enough for the UI code's viewport maths.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			return new Vector3(l.x / (2f * Width) + 0.5f, l.y / (2f * Height) + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * Width, (v.y - 0.5f) * 2f * Height, v.z));
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(s), transform.forward); }
	}

	public struct WheelHit { public float sidewaysSlip, forwardSlip; public Vector3 point, normal; public Collider collider; }
	public class WheelCollider : Collider
	{
		public float rpm, steerAngle, motorTorque, brakeTorque, radius = 0.5f;
		public bool GetGroundHit(out WheelHit hit) { hit = new WheelHit { sidewaysSlip = sidewaysSlip }; return sidewaysSlip != 0f; }
		/// <summary>What the ground would report; there is no physics world to compute it.</summary>
		public float sidewaysSlip;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
