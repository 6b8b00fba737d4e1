// Stand-in for Unity's audio, particles, animation, rendering and web download: plain holders of
// the state the game sets and reads (no sound, no pictures), and WWW as a real HTTP GET.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>A disabled source does not start, as in Unity.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		bool paused;
		public void Play() { if (enabled) { isPlaying = true; paused = false; } }
		public void PlayOneShot(AudioClip shot) { if (enabled) isPlaying = true; }
		public void Pause() { paused = isPlaying; isPlaying = false; }
		public void UnPause() { if (paused) Play(); }
		public void Stop() { isPlaying = paused = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int count) { particleCount += count; }
	}

	public class Animator : Behaviour
	{
		readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
	}

	public class Renderer : Component
	{
		public Bounds bounds;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	/// <summary>A real HTTP GET; a coroutine that yields it waits until it is done.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> download;
		string failure;

		public WWW(string url)
		{
			download = Task.Run(async () =>
			{
				try
				{
					using HttpResponseMessage response = await client.GetAsync(url);
					if (!response.IsSuccessStatusCode) { failure = (int)response.StatusCode + " " + response.ReasonPhrase; return null; }
					return await response.Content.ReadAsByteArrayAsync();
				}
				catch (Exception e) { failure = e.Message; return null; }
			});
		}

		public bool isDone { get { return download.IsCompleted; } }
		public string error { get { download.Wait(); return failure; } }
		public byte[] bytes { get { return download.Result; } }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>Width and height come from the PNG header; other data gives an 8 x 8 texture, as Unity's error image.</summary>
		public Texture2D texture
		{
			get
			{
				byte[] b = bytes;
				if (b == null || b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return new Texture2D(8, 8);
				return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
			}
		}
	}
}
