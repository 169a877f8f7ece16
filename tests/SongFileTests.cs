using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class SongFileTests
{
	[Fact]
	public void SpawnLoadsTheSongFileWithItsTempoAndNotesInTickOrder()
	{
		string file = Path.GetTempFileName();
		using (BinaryWriter song = new BinaryWriter(File.Create(file)))
			foreach (int value in new[] { 100, 192, 67, 90, 1, 0, 60, 80, 1, 96, 48, 60, 2 }) song.Write(value);
		Application.dataPath = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources", "notes", "piano"));
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources", "notes", "rhodes"));
		SongState.demo = false;
		SongState.url = new Uri(file).AbsoluteUri;
		GameObject g = new GameObject("spawn");
		spawn s = g.AddComponent<spawn>();
		s.author = new GameObject("author");
		s.author.AddComponent<TextMesh>();
		s.name = new GameObject("name");
		s.name.AddComponent<TextMesh>();
		Host.Frame();
		Host.Frame();
		Assert.Equal(100, s.tempo);
		Assert.Equal(3, s.count_midi);
		Assert.Equal(new[] { 0, 96, 192 }, s.midi.Select(m => m.Tick));
		Assert.Equal(new[] { 60, 48, 67 }, s.midi.Select(m => m.Note));
		Assert.Equal(new[] { 0.8f, 0.6f, 0.9f }, s.midi.Select(m => m.Volume));
		Assert.Equal(new[] { 1, 2, 1 }, s.midi.Select(m => m.Channel));
	}
}
