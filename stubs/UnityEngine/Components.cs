// Engine stand-in (not Unity): camera projection, box-collider ray casts, and plain rendering, audio,
// animation and particle types that keep the values they are given and log playback. Nothing draws or
// plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A perspective (or orthographic) camera over a fixed-size screen.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (Camera cam in FindObjectsOfType<Camera>())
				{
					if (cam.enabled && cam.CompareTag("MainCamera"))
					{
						return cam;
					}
				}
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		float HalfHeightAt (float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToScreenPoint (Vector3 world)
		{
			Vector3 local = transform.InverseTransformDirection(world - transform.position);
			float halfH = HalfHeightAt(local.z);
			float halfW = halfH * aspect;
			float vx = halfW == 0 ? 0.5f : local.x / (2 * halfW) + 0.5f;
			float vy = halfH == 0 ? 0.5f : local.y / (2 * halfH) + 0.5f;
			return new Vector3(vx * Screen.width, vy * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 screen)
		{
			float halfH = HalfHeightAt(screen.z);
			float halfW = halfH * aspect;
			Vector3 local = new Vector3((screen.x / Screen.width - 0.5f) * 2 * halfW, (screen.y / Screen.height - 0.5f) * 2 * halfH, screen.z);
			return transform.position + transform.TransformDirection(local);
		}

		public Ray ScreenPointToRay (Vector3 screen)
		{
			if (orthographic)
			{
				return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)), transform.forward);
			}
			Vector3 far = ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		/// <summary>The nearest enabled, active BoxCollider the ray meets, on a layer that ray casts reach.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = Mathf.Infinity;
			// Only box colliders are tested, unlike Unity's Physics.Raycast, which meets every
			// collider type.
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!box.enabled || (DefaultRaycastLayers & (1 << box.gameObject.layer)) == 0)
				{
					continue;
				}
				float d;
				if (box.Intersect(ray, out d) && d <= best)
				{
					best = d;
					hitInfo = new RaycastHit { collider = box, distance = d, point = ray.GetPoint(d) };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal bool Intersect (Ray ray, out float distance)
		{
			// The ray in the box's own space, where the box is axis-aligned.
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 p = transform.InverseTransformPoint(ray.origin + ray.direction);
			Vector3 dir = p - o;
			Vector3 min = center - size / 2, max = center + size / 2;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (min[i] - o[i]) / dir[i], t2 = (max[i] - o[i]) / dir[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
			}
			if (tMax < Math.Max(tMin, 0))
			{
				return false;
			}
			// A ray that starts inside the box hits it at distance 0 here; Unity's Raycast does
			// not report colliders that contain the ray's origin.
			float t = tMin >= 0 ? tMin : 0;
			distance = (transform.TransformPoint(o + dir * t) - ray.origin).magnitude;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 centerOfMass;
	}

	public class Cloth : Component
	{
		public bool enabled = true;
	}

	public class Shader : Object { }

	public class Texture : Object { }

	public class Sprite : Object
	{
		public Rect rect = new Rect(0, 0, 100, 100);
		public Vector2 pivot = new Vector2(50, 50);
	}

	/// <summary>Keeps the colours, floats and offsets it is given by name.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Texture mainTexture;

		public Material (Shader shader) { this.shader = shader; }
		public Material (Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			mainTexture = source.mainTexture;
			properties = new Dictionary<string, object>(source.properties);
			name = source.name;
		}

		protected override Object CloneAsset () { return new Material(this); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		T Get<T> (string name, T fallback) { object v; return properties.TryGetValue(name, out v) && v is T t ? t : fallback; }

		public void SetColor (string name, Color value) { properties[name] = value; }
		public Color GetColor (string name) { return Get(name, Color.white); }
		public void SetTextureOffset (string name, Vector2 value) { properties[name + "_ST"] = value; }
		public void SetTextureScale (string name, Vector2 value) { properties[name + "_Scale"] = value; }
		/// <summary>
		/// True only for a stored property of that name; there is no EnableKeyword here, unlike
		/// Unity, where keywords are kept apart.
		/// </summary>
		public bool IsKeywordEnabled (string keyword) { return properties.ContainsKey(keyword); }
		public Vector2 GetTextureOffset (string name) { return Get(name + "_ST", Vector2.zero); }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public Vector3[] normals = new Vector3[0];
		public int vertexCount { get { return vertices.Length; } }

		protected override Object CloneAsset ()
		{
			Mesh copy = (Mesh)base.CloneAsset();
			copy.vertices = (Vector3[])vertices.Clone();
			copy.uv = (Vector2[])uv.Clone();
			copy.triangles = (int[])triangles.Clone();
			copy.colors = (Color[])colors.Clone();
			copy.normals = (Vector3[])normals.Clone();
			return copy;
		}

		/// <summary>Appends the meshes' vertices, moved by their matrices, and their triangles.</summary>
		public void CombineMeshes (CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
		{
			List<Vector3> verts = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> tris = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null)
				{
					continue;
				}
				int offset = verts.Count;
				foreach (Vector3 v in ci.mesh.vertices)
				{
					verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
				}
				uvs.AddRange(ci.mesh.uv);
				foreach (int t in ci.mesh.triangles)
				{
					tris.Add(t + offset);
				}
			}
			// Normals and colours keep their old arrays and mergeSubMeshes is ignored, unlike
			// Unity, which combines those channels as well.
			vertices = verts.ToArray();
			uv = uvs.ToArray();
			triangles = tris.ToArray();
		}
	}

	/// <summary>A 4x4 matrix, kept as a transform (position, rotation, scale) for CombineMeshes.</summary>
	public struct Matrix4x4
	{
		Vector3 position, scale;
		Quaternion rotation;
		bool set;
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { position = pos, rotation = q, scale = s, set = true }; }
		/// <summary>
		/// A matrix not made by TRS leaves points as they are; a default Unity Matrix4x4 is all
		/// zeros and sends them to the origin.
		/// </summary>
		public Vector3 MultiplyPoint3x4 (Vector3 v) { return set ? rotation * Vector3.Scale(scale, v) + position : v; }
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Gives the shared mesh itself, unlike Unity, where reading mesh first makes the filter
		/// its own copy.
		/// </summary>
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;

		public bool enabled = true;
		public bool useLightProbes = true;
		public Rendering.ReflectionProbeUsage reflectionProbeUsage = Rendering.ReflectionProbeUsage.BlendProbes;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { shared = new[] { value }; instanced = false; }
		}

		public Material[] sharedMaterials { get { return shared; } set { shared = value; instanced = false; } }

		/// <summary>As in Unity, reading material makes the renderer's own copies of its shared materials.</summary>
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; instanced = true; }
		}

		public Material[] materials { get { Instance(); return shared; } set { shared = value; instanced = true; } }

		void Instance ()
		{
			if (instanced)
			{
				return;
			}
			instanced = true;
			for (int i = 0; i < shared.Length; i++)
			{
				shared[i] = shared[i] != null ? new Material(shared[i]) : new Material((Shader)null);
			}
			if (shared.Length == 0)
			{
				shared = new[] { new Material((Shader)null) };
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	/// <summary>Plays nothing: keeps whether it was told to play, and logs it.</summary>
	public class ParticleSystem : Component
	{
		bool playing;
		public int particleCount { get; private set; }
		public float duration = 1f;
		public float startDelay;
		public float time;

		public void Play () { Play(true); }
		public void Play (bool withChildren) { playing = true; }
		public void Stop (bool withChildren) { playing = false; particleCount = 0; }
		public void Clear () { particleCount = 0; }
		public void Clear (bool withChildren) { Clear(); }
		public void Emit (int count) { particleCount += count; }
		public bool IsAlive () { return IsAlive(true); }
		/// <summary>
		/// True from Play until Stop, whatever the particle count; Unity's IsAlive also stays true
		/// while emitted particles remain.
		/// </summary>
		public bool IsAlive (bool withChildren) { return playing; }
	}

	public enum AnimatorUpdateMode { Normal, UnscaledTime }
	public struct AnimatorStateInfo
	{
		internal string stateName;
		/// <summary>
		/// string.GetHashCode differs from Animator.StringToHash, so this hash will not match the
		/// one Unity gives for the same state.
		/// </summary>
		public int fullPathHash { get { return stateName == null ? 0 : stateName.GetHashCode(); } }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
	}

	/// <summary>A clip event: the method it calls on the animated object, at a time in the clip.</summary>
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public string stringParameter;
	}

	/// <summary>The states an Animator can play: the host's stand-in gives the clip a trigger starts,
	/// reading the animator's parameters as a controller's conditions would.</summary>
	public class RuntimeAnimatorController : Object
	{
		public Func<Animator, string, AnimationClip> clipFor;
	}

	/// <summary>Keeps the parameters it is given. With a controller, a trigger plays the clip the
	/// controller gives and the clip's events are sent to the object as its time passes.</summary>
	public class Animator : Behaviour
	{
		internal static readonly List<Animator> playing = new List<Animator>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1;
		public AnimatorUpdateMode updateMode;
		public RuntimeAnimatorController runtimeAnimatorController;
		string state = string.Empty;
		AnimationClip clip;
		float time;

		public void SetTrigger (string name)
		{
			parameters[name] = true;
			AnimationClip next = runtimeAnimatorController != null ? runtimeAnimatorController.clipFor(this, name) : null;
			if (next != null)
			{
				parameters.Remove(name);
				Play(name, next, 0);
			}
		}

		void Play (string name, AnimationClip next, float at)
		{
			state = name;
			clip = next;
			time = at;
			if (next != null && !playing.Contains(this))
			{
				playing.Add(this);
			}
		}

		/// <summary>Moves the playing clip on and sends the events it passes.</summary>
		internal void Advance ()
		{
			if (clip == null || destroyed || !enabled || !gameObject.activeInHierarchy)
			{
				return;
			}
			AnimationClip current = clip;
			float before = time;
			time += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
			foreach (AnimationEvent e in current.events)
			{
				if (e.time > before && e.time <= time && clip == current && !destroyed)
				{
					gameObject.SendMessage(e.functionName, e.stringParameter != null ? (object)e.stringParameter : e.intParameter);
				}
			}
			if (clip == current && time >= current.length)
			{
				clip = null;
			}
		}

		public void ResetTrigger (string name) { parameters.Remove(name); }
		public void SetInteger (string name, int value) { parameters[name] = value; }
		public int GetInteger (string name) { object v; return parameters.TryGetValue(name, out v) && v is int i ? i : 0; }
		public void SetFloat (string name, float value) { parameters[name] = value; }

		public void Play (string stateName, int layer, float normalizedTime)
		{
			AnimationClip next = runtimeAnimatorController != null ? runtimeAnimatorController.clipFor(this, stateName) : null;
			Play(stateName, next, next != null ? normalizedTime * next.length : 0);
		}

		/// <summary>Jumps the playing clip to a time; the events it skips are not sent.</summary>
		public void CrossFadeInFixedTime (int stateHashName, float transitionDuration, int layer, float fixedTime)
		{
			// The hash, transition length and layer are ignored and the clip only jumps forward;
			// Unity crossfades to the named state instead.
			if (clip != null && fixedTime > time)
			{
				time = fixedTime;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer)
		{
			float length = clip != null ? clip.length : 1;
			return new AnimatorStateInfo { stateName = state, length = length, normalizedTime = clip != null ? time / length : 1 };
		}
	}

	public class AnimationState
	{
		public float speed = 1;
		public float normalizedSpeed = 1;
		public float time;
		public float normalizedTime;
		public bool enabled;
		public string name;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	/// <summary>The legacy Animation component: keeps states by name and which one was played last.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public string lastPlayed { get; private set; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					s = new AnimationState { name = name };
					states[name] = s;
				}
				return s;
			}
		}
		public bool Play () { return Play(clip != null ? clip.name : "default"); }
		public bool Play (string animation) { lastPlayed = animation; this[animation].enabled = true; return true; }
		public void Stop () { lastPlayed = null; }
		/// <summary>
		/// Does nothing, unlike Unity, which applies the current animation state to the object.
		/// </summary>
		public void Sample () { }
		public void Rewind () { foreach (AnimationState s in states.Values) s.time = 0; }
	}

	public class AudioClip : Object
	{
		public bool LoadAudioData () { return true; }
		public bool UnloadAudioData () { return true; }
	}

	public static class DynamicGI
	{
		public static void UpdateEnvironment () { }
	}

	/// <summary>Plays nothing: keeps its clip, volume and whether it is playing, and logs what it plays.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop or Pause; in Unity it turns false when a non-looping
		/// clip ends.
		/// </summary>
		public void Play () { isPlaying = clip != null; }
		public void Stop () { isPlaying = false; }
		public void Pause () { isPlaying = false; }
		public void UnPause () { isPlaying = clip != null; }
		public void PlayOneShot (AudioClip oneShot) { }
		public void PlayOneShot (AudioClip oneShot, float volumeScale) { }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T> () where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On }
	public enum ReflectionProbeUsage { Off, BlendProbes }
}

namespace UnityEngine.Audio
{

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer;
		public void TransitionTo (float timeToReach)
		{
			// The snapshot takes effect at once and timeToReach is ignored; Unity blends to it
			// over that time.
			if (audioMixer != null)
			{
				audioMixer.currentSnapshot = this;
			}
			Debug.Log("AudioMixerSnapshot.TransitionTo: " + name);
		}
	}

	/// <summary>Keeps exposed parameter values and snapshots by name.</summary>
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
		public AudioMixerSnapshot currentSnapshot;

		/// <summary>
		/// Any name is accepted, and GetFloat is false until SetFloat; Unity returns false from
		/// both for a name that is not an exposed parameter.
		/// </summary>
		public bool SetFloat (string name, float value) { parameters[name] = value; return true; }
		public bool GetFloat (string name, out float value) { return parameters.TryGetValue(name, out value); }

		public AudioMixerSnapshot FindSnapshot (string name)
		{
			AudioMixerSnapshot s;
			// An unknown name makes a new snapshot here, whereas Unity's FindSnapshot returns
			// null.
			if (!snapshots.TryGetValue(name, out s))
			{
				s = new AudioMixerSnapshot { name = name, audioMixer = this };
				snapshots[name] = s;
			}
			return s;
		}
	}
}
