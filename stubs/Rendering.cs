// Stand-ins for the Unity engine's renderers, materials, text meshes, particles, animator, halo, image
// effect plumbing (Graphics.Blit, RenderTexture), editor attributes and audio. Plain: they keep what is set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	public class Shader
	{
		public string name;
	}

	public class Material
	{
		public Shader shader;
		public Color color = Color.white;
		public readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public Material(Shader shader) { this.shader = shader; }
		public void SetVector(string name, Vector4 value) => vectors[name] = value;
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class Animator : Behaviour
	{
		public string lastTrigger;
		public void SetTrigger(string name) => lastTrigger = name;
	}

	public class Halo : Behaviour { }

	public class RenderTexture
	{
		public int width, height;
		public RenderTexture(int width, int height) { this.width = width; this.height = height; }
	}

	public static class Graphics
	{
		public static int blits;
		/// <summary>
		/// Only counts calls and copies nothing into dest, unlike Unity, which renders source into
		/// it through the material.
		/// </summary>
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat = null) => blits++;
	}

	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

	public class AudioClip
	{
		public string name;
		public float length;
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	// Its time runs while it plays; a clip that is not looped stops at its length.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float minDistance, maxDistance, spatialBlend, volume = 1, pitch = 1;
		public AudioRolloffMode rolloffMode;
		public bool loop;
		public int oneShots;
		bool playing;
		float from, startedAt;

		public float time
		{
			get => playing ? from + Time.time - startedAt : from;
			set { from = value; startedAt = Time.time; }
		}

		public bool isPlaying => playing && (loop || clip == null || clip.length <= 0 || time < clip.length);

		public void Play() => PlayDelayed(0);
		public void PlayDelayed(float delay) { playing = true; from = -delay; startedAt = Time.time; }
		/// <summary>
		/// Only counts the call and plays nothing, whereas Unity plays the clip alongside whatever
		/// this source is already playing.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) => oneShots++;
		public void Stop() { from = time; playing = false; }
	}

	// A blank PNG: one colour type 2 image of the given size.
	static class Png
	{
		public static void Write(string file, int w, int h)
		{
			var raw = new byte[(w * 3 + 1) * h];
			var z = new System.IO.MemoryStream();
			using (var d = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true))
				d.Write(raw, 0, raw.Length);
			using var f = System.IO.File.Create(file);
			f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var head = new byte[13];
			Big(head, 0, w); Big(head, 4, h); head[8] = 8; head[9] = 2;
			Chunk(f, "IHDR", head);
			Chunk(f, "IDAT", z.ToArray());
			Chunk(f, "IEND", new byte[0]);
		}

		static void Big(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(System.IO.Stream s, string type, byte[] data)
		{
			var b = new byte[data.Length + 12];
			Big(b, 0, data.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			Big(b, data.Length + 8, (int)~crc);
			s.Write(b);
		}
	}
}
