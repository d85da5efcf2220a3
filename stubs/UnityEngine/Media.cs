// Stand-in for the Unity engine's camera, renderers, particles and audio, not Unity's code: they keep
// the values that src/ sets; the speakers' stand-in prints the name of each sound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main => Host.Objects.Where(g => g.CompareTag("MainCamera"))
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public int renderQueue = 2000;
		/// <summary>The colours and texture offsets set by name.</summary>
		public readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetColor(string name, Color value) => values[name] = value;
		public void SetTextureOffset(string name, Vector2 value) => values[name] = value;
	}

	/// <summary>Each renderer has a material of its own.</summary>
	public class Renderer : Component
	{
		Material own;
		public Material material => own ??= new Material();

		internal override Component Clone()
		{
			var clone = (Renderer)base.Clone();
			clone.own = null;
			return clone;
		}
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
		public void Stop() => Console.WriteLine("sound: stop");
	}
}
