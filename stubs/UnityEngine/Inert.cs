// Stand-in for UnityEngine (the engine is absent): animation, audio, particles, lights, renderers, materials and meshes.
// Nothing is drawn or heard: these components hold what the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		internal string state;
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => state = stateName;
	}

	// Plays for its clip's length (scaled by pitch) unless looping.
	public class AudioSource : Behaviour
	{
		bool playing;
		float startAt;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying => playing && clip != null && (loop || Time.time < startAt + clip.length / Mathf.Abs(pitch));

		public void Play() => PlayDelayed(0f);
		public void PlayDelayed(float delay) { playing = true; startAt = Time.time + delay; }
		public void Pause() => playing = false;
	}

	public class ParticleSystem : Component
	{
		internal bool playing, looping = true;
		internal float time;

		public MainModule main => new MainModule(this);
		public void Play() => playing = true;
		public void Pause() => playing = false;
		public void Simulate(float t, bool withChildren, bool restart) => time = restart ? t : time + t;

		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public bool loop { get => system.looping; set => system.looping = value; }
		}
	}

	public class Light : Behaviour { }

	// 3-D text in the world: holds what it is given.
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class Material : Object
	{
		internal readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		internal Material() { }
		internal Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTextureScale = source.mainTextureScale;
			foreach (var pair in source.offsets) offsets[pair.Key] = pair.Value;
		}

		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
		public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
	}

	public class Renderer : Component
	{
		Material instance;

		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public Material sharedMaterial { get; set; }
		// The object's own copy of its shared material, made when first asked for, as Unity does.
		public Material material
		{
			get => instance ?? (instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material());
			set { instance = value; sharedMaterial = value; }
		}

		// A unit mesh (as Unity's primitives) under the object's transform.
		public Bounds bounds
		{
			get { Vector3 s = transform.lossyScale * 0.5f; return Shape.Box(transform.position, transform.rotation, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))).Bounds(); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Renderer
	{
		internal readonly Vector3[] positions = new Vector3[2];
		internal Color startColor = Color.white, endColor = Color.white;

		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}
}
