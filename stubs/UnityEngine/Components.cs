// Stand-in for Unity's assets, built-in components and inspector attributes. There is no
// renderer, physics or sound device: these hold the values the game sets, and an AudioSource
// prints a line for each clip it plays and reports isPlaying for the clip's length.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		/// <summary>
		/// Here color is a separate field from the values SetColor stores, so SetColor("_Color", c)
		/// leaves it unchanged. In Unity, color reads and writes the main color property.
		/// </summary>
		public Color color = Color.white;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;

		/// <summary>
		/// This does nothing here, while Unity recomputes the mesh's normals.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>Reads the clip's length from a WAV file's header.</summary>
		internal static AudioClip FromWav(string file)
		{
			var bytes = File.ReadAllBytes(file);
			int byteRate = BitConverter.ToInt32(bytes, 28);
			int dataSize = 0;
			for (int i = 12; i + 8 <= bytes.Length; i += 8 + BitConverter.ToInt32(bytes, i + 4))
				if (bytes[i] == 'd' && bytes[i + 1] == 'a' && bytes[i + 2] == 't' && bytes[i + 3] == 'a') { dataSize = BitConverter.ToInt32(bytes, i + 4); break; }
			return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = (float)dataSize / byteRate };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float pitch = 1f;
		public float volume = 1f;
		public float spatialBlend = 1f;
		float playingUntil = -1f;
		bool playingLoop;

		public bool isPlaying { get { return playingLoop || Time.time < playingUntil; } }

		public void Play()
		{
			if (!clip) return;
			Console.WriteLine("[sound] " + clip.name + (loop ? " (loop)" : "") + (mute ? " (muted)" : ""));
			playingLoop = loop;
			playingUntil = Time.time + clip.length;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (!oneShot) return;
			Console.WriteLine("[sound] " + oneShot.name + (mute ? " (muted)" : ""));
			playingUntil = Math.Max(playingUntil, Time.time + oneShot.length);
		}

		public void Stop()
		{
			playingLoop = false;
			playingUntil = -1f;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		bool instanced;

		/// <summary>The renderer's own copy of its material, made on first use, as in Unity.</summary>
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial)
				{
					sharedMaterial = new Material(sharedMaterial);
					instanced = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				instanced = false;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public float[] blendShapeWeights = new float[16];

		public void SetBlendShapeWeight(int index, float value) { blendShapeWeights[index] = value; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Here a body starts kinematic, while a new Rigidbody in Unity is not kinematic.
		/// AddRelativeForce and AddRelativeTorque only add to these two sums.
		/// </summary>
		public bool isKinematic = true;
		public Vector3 force, torque;

		public void AddRelativeForce(Vector3 value) { force += value; }

		public void AddRelativeTorque(Vector3 value) { torque += value; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;

		public MainModule main { get { return new MainModule(this); } }

		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) { this.system = system; }

			public Color startColor { get { return system.startColor; } set { system.startColor = value; } }
		}
	}

	public class Camera : Behaviour
	{
		public float depth;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type m_Type;

		public RequireComponent(Type type) { m_Type = type; }
	}
}
