using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

static class Game
{
	public static readonly string Root = Up(AppContext.BaseDirectory);

	public const string ToSongs = "wait 0.3\ntap obv_play\nwait 10\n";

	public static string[] Play(string commands, string server = null)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
		{
			WorkingDirectory = Root,
			RedirectStandardInput = true,
			RedirectStandardOutput = true
		};
		start.Environment["WWW_SERVER"] = server ?? new Uri(Path.Combine(Root, "stubs", "server")).AbsoluteUri;
		using (Process player = Process.Start(start))
		{
			player.StandardInput.Write(commands);
			player.StandardInput.Close();
			Task<string> output = player.StandardOutput.ReadToEndAsync();
			if (!player.WaitForExit(60000))
				player.Kill();
			return output.Result.Split('\n');
		}
	}

	public static string[] Lines(this IEnumerable<string> output, string start)
	{
		return output.Where(line => line.StartsWith(start)).ToArray();
	}

	public static List<string[]> Looks(this string[] output)
	{
		List<string[]> looks = new List<string[]>();
		for (int i = 0; i < output.Length; i++)
			if (output[i].StartsWith("look: time "))
				looks.Add(output.Skip(i + 1).TakeWhile(line => line.StartsWith("look: ") && !line.StartsWith("look: time ")).ToArray());
		return looks;
	}

	public static string[] After(this string[] output, string line)
	{
		return output.Skip(Array.LastIndexOf(output, line) + 1).ToArray();
	}

	public static string[] AfterLook(this string[] output, int n)
	{
		int start = Enumerable.Range(0, output.Length).Where(i => output[i].StartsWith("look: time ")).ElementAt(n);
		return output.Skip(start + 1).SkipWhile(line => line.StartsWith("look: ")).TakeWhile(line => !line.StartsWith("look: time ")).ToArray();
	}

	static string Up(string folder)
	{
		return File.Exists(Path.Combine(folder, "PlayPiano.sln")) ? folder : Up(Path.GetDirectoryName(folder.TrimEnd('/')));
	}
}
