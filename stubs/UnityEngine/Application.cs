// Stand-in for Unity's application, web requests and player preferences: URLs and levels are printed,
// http(s) requests go to the server named by the environment variable WWW_SERVER where it is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, OSXEditor, WindowsPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string dataPath = Path.GetFullPath(Path.Combine("src", "Assets"));
		public static string temporaryCachePath = Path.Combine(Path.GetTempPath(), "PlayPiano" + Environment.ProcessId);

		public static void OpenURL(string url) { Host.Print("url", url); }

		/// <summary>
		/// Unity loads the named scene; here the name is only printed and stored.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Host.Print("scene", name);
			Host.level = name;
		}

		public static void Quit()
		{
			Console.WriteLine("quit");
			Environment.Exit(0);
		}
	}

	public class WWW
	{
		static HttpClient client = new HttpClient();
		public string error;
		public byte[] bytes;
		string url;

		/// <summary>
		/// The request blocks until the download ends, unlike Unity's WWW, which downloads in the
		/// background.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			try
			{
				Uri uri = new Uri(url);
				string server = Environment.GetEnvironmentVariable("WWW_SERVER");
				if (uri.Scheme.StartsWith("http") && !string.IsNullOrEmpty(server)) uri = new Uri(server.TrimEnd('/') + uri.PathAndQuery);
				if (uri.IsFile)
				{
					bytes = File.ReadAllBytes(uri.LocalPath);
					return;
				}
				HttpResponseMessage response = client.GetAsync(uri).Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				else bytes = response.Content.ReadAsByteArrayAsync().Result;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(bytes, Path.GetFileName(new Uri(url).LocalPath)); } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();

		/// <summary>
		/// Values live only in memory and are lost on exit, whereas Unity saves them.
		/// </summary>
		public static int GetInt(string key)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value) { values[key] = value; }
	}
}
