// Stand-in for Unity's sprites, textures, text, particles and audio: nothing is drawn, each sound played is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		public int width, height;

		/// <summary>
		/// Only a width and height are read from the image header; no pixels are decoded, unlike
		/// Unity.
		/// </summary>
		internal Texture2D(byte[] data, string name)
		{
			this.name = name;
			if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
			for (int i = 2; i + 8 < data.Length && data[0] == 0xFF && data[i] == 0xFF; i += 2 + (data[i + 2] << 8 | data[i + 3]))
				if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC2)
				{
					height = data[i + 5] << 8 | data[i + 6];
					width = data[i + 7] << 8 | data[i + 8];
					break;
				}
		}
	}

	public class Sprite : Object
	{
		/// <summary>
		/// Every argument is ignored and an empty, unnamed sprite is returned, whereas Unity builds
		/// the sprite from the texture region.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color32 color = new Color32(255, 255, 255, 255);
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class ParticleSystem : Component
	{
	}

	public class AudioClip : Object
	{
		public float length;
		internal string folder;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		float end = -1;

		public bool isPlaying { get { return Time.time < end; } }

		public void Play()
		{
			if (clip == null) return;
			Sound(name, clip, volume);
			end = Time.time + clip.length;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Sound("One shot audio", clip, volume); }

		static void Sound(string source, AudioClip clip, float volume)
		{
			Host.Print("audio", source + " plays " + clip.folder + "/" + clip.name + " at " + volume);
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Reads every file in the folder on disk as a WAV header and returns clips that hold only
		/// a length and a name, while Unity loads assets of type T.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> clips = new List<T>();
			string[] files = Directory.GetFiles(Path.Combine(Application.dataPath, "Resources", path));
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				byte[] wav = File.ReadAllBytes(file);
				int rate = 0, size = 0;
				for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
				{
					string chunk = Encoding.ASCII.GetString(wav, i, 4);
					if (chunk == "fmt ") rate = BitConverter.ToInt32(wav, i + 16);
					if (chunk == "data") size = BitConverter.ToInt32(wav, i + 4);
				}
				AudioClip clip = new AudioClip { length = rate == 0 ? 0 : (float)size / rate, folder = Path.GetFileName(path) };
				clip.name = Path.GetFileNameWithoutExtension(file);
				clips.Add((T)(Object)clip);
			}
			return clips.ToArray();
		}
	}
}
