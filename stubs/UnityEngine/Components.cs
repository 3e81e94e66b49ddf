// Stand-in for the Unity engine (UnityEngine): the animator, sound, particles, renderers, sprites,
// textures (with a real PNG encoder) and fonts, as plain state.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	/// <summary>Parameters, layers and a current state. In place of clips, a scene attaches events to a
	/// parameter's change: after the clip's time the animator sends the message to its own object.</summary>
	public class Animator : Behaviour
	{
		class Clip { public string parameter; public object value; public float time; public string state; public string message; public object argument; }

		Dictionary<string, object> parameters = new Dictionary<string, object>();
		List<string> layers = new List<string>();
		List<float> weights = new List<float>();
		List<Clip> clips = new List<Clip>();
		string state = string.Empty;

		/// <summary>Scene set-up: when the parameter takes this value (null for a trigger), move to the
		/// state and, after the time, send the message with its argument.</summary>
		public Animator OnChange(string parameter, object value, float time, string message, object argument = null, string state = null)
		{
			clips.Add(new Clip { parameter = parameter, value = value, time = time, message = message, argument = argument, state = state });
			return this;
		}

		public Animator AddLayers(params string[] names)
		{
			foreach (string layer in names) { layers.Add(layer); weights.Add(0); }
			return this;
		}

		void Change(string parameter, object value)
		{
			if (value != null && parameters.TryGetValue(parameter, out object old) && Equals(old, value)) return;
			if (value != null)
			{
				parameters[parameter] = value;
				Engine.Cancel(this, parameter);
			}
			foreach (Clip clip in clips)
			{
				if (clip.parameter != parameter || !Equals(clip.value, value)) continue;
				if (clip.state != null) state = clip.state;
				if (clip.message != null)
				{
					Clip c = clip;
					Engine.Schedule(this, clip.time, () => { if (gameObject.activeInHierarchy) gameObject.SendMessage(c.message, c.argument); }, parameter);
				}
			}
		}

		public void SetBool(string name, bool value) { Change(name, value); }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetInteger(string name, int value) { Change(name, value); }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
		/// <summary>
		/// A trigger is not stored here: it fires the events attached to it at once, while Unity
		/// keeps a trigger set until a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) { Change(name, null); }
		public int GetLayerIndex(string layerName) { return layers.IndexOf(layerName); }
		public void SetLayerWeight(int layerIndex, float weight) { if (layerIndex >= 0) weights[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { return layerIndex >= 0 ? weights[layerIndex] : 0; }
		/// <summary>
		/// The layer index is ignored, so every layer reports the one shared state; in Unity each
		/// layer has its own current state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }

		public override string Describe()
		{
			string text = "Animator";
			if (parameters.ContainsKey("IsOpen")) text += " IsOpen=" + GetBool("IsOpen");
			if (state != string.Empty) text += " state=" + state;
			for (int i = 0; i < layers.Count; i++) if (weights[i] > 0) text += " " + layers[i] + "=" + weights[i].ToString("F2");
			return text;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			isPlaying = true;
			Console.WriteLine("sound: " + name + (clip != null ? " (" + clip.name + ")" : string.Empty));
		}

		public void Stop() { isPlaying = false; }

		public override string Describe() { return "AudioSource " + (enabled ? "on" : "off") + (isPlaying ? " playing" : string.Empty); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public override string Describe() { return isPlaying ? "particles playing" : null; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds;
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public override string Describe() { return "mesh " + (enabled ? "shown" : "hidden"); }
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class TextMesh : Component
	{
	}

	public class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The pivot is ignored here, while Unity stores it in the sprite.
			return new Sprite { texture = texture, rect = rect, name = texture.name };
		}
	}

	public class Texture2D : Object
	{
		Color[] pixels;
		readonly TextureFormat format;

		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

		/// <summary>
		/// mipChain is ignored, so no mip levels are made, unlike Unity.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
			return block;
		}

		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }

		/// <summary>
		/// Does nothing here, since the pixels live only in memory; Unity uploads them to the
		/// graphics card.
		/// </summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		/// <summary>A real PNG: 8-bit RGB or RGBA, rows from the top, deflated with zlib.</summary>
		public byte[] EncodeToPNG()
		{
			int channels = format == TextureFormat.RGB24 ? 3 : 4;
			MemoryStream raw = new MemoryStream();
			for (int row = height - 1; row >= 0; row--)
			{
				raw.WriteByte(0);
				for (int col = 0; col < width; col++)
				{
					Color c = pixels[row * width + col];
					foreach (float channel in new[] { c.r, c.g, c.b, c.a }.Take(channels))
						raw.WriteByte((byte)Math.Round(Math.Max(0, Math.Min(1, channel)) * 255));
				}
			}
			MemoryStream deflated = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(deflated, CompressionLevel.Optimal, true)) raw.WriteTo(zlib);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = (byte)(channels == 3 ? 2 : 6);
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", deflated.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] buffer, int offset, int value)
		{
			for (int i = 0; i < 4; i++) buffer[offset + i] = (byte)(value >> (24 - 8 * i));
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] length = new byte[4];
			BigEndian(length, 0, data.Length);
			png.Write(length, 0, 4);
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			png.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] sum = new byte[4];
			BigEndian(sum, 0, (int)~crc);
			png.Write(sum, 0, 4);
		}
	}
}
