using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class JobTests
{
	[Fact]
	public void StartScreenShowsTheGamesAndOpensThem()
	{
		string[] output = Game.Play("wait 0.3\nlook\ntap 1_ban\ntap 2_adv\ntap obv_fb\ntap obv_caltaza\ntap sp_top\nwait 0.2\nlook\ntap obv_play\nwait 0.1\n");
		Assert.Contains("analytics: session", output);
		Assert.Contains("analytics: Game - 11 / show baner / id - 1 / 1", output);
		Assert.Equal(6, output.TakeWhile(line => !line.StartsWith("look: ")).Count(line => line.Contains(" / show game / ")));
		string[] first = output.Looks()[0];
		Assert.Single(first.Lines("look: 1_ban Untagged 1002.19 1002.78 bann_1.jpg 255"));
		Assert.Equal(6, first.Count(line => System.Text.RegularExpressions.Regex.IsMatch(line, @"^look: (\d+)_adv .* adv_\1\.png 255")));
		Assert.Empty(first.Lines("look: procloop"));
		Assert.Equal(new[] { "analytics: Game - 11 / click banner / id - 1 / 1", "url: market://details?id=com.valratia.drumpads",
			"analytics: Game - 11 / click game / id - 2 / 1", "url: market://details?id=com.valratia.guitar",
			"url: http://www.facebook.com/Valratia", "url: http://www.valratia.example/android.html" },
			output.Where(line => line.StartsWith("url: ") || line.Contains(" / click ")));
		string[] top = output.Looks()[1];
		Assert.Single(top.Lines("look: sp_top Untagged 993.26 1000 sp_top 255"));
		Assert.Single(top.Lines("look: sp_all Untagged 993.26 1002.7 sp_all 0"));
		Assert.Single(top.Lines("look: 5_ban Untagged 1002.19 1002.78 bann_5.jpg 255"));
		Assert.Single(top.Lines("look: topgames "));
		Assert.Equal("scene: piano", output.Lines("scene: ").Last());
		string server = Directory.CreateTempSubdirectory().FullName, stubs = Path.Combine(Game.Root, "stubs", "server");
		foreach (string file in Directory.GetFiles(Path.Combine(stubs, "promotion"), "*", SearchOption.AllDirectories))
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(stubs, server)));
			File.Copy(file, file.Replace(stubs, server));
		}
		string android = Path.Combine(server, "promotion", "android");
		File.Copy(Path.Combine(android, "adv", "adv_06.png"), Path.Combine(android, "adv", "adv_12.png"));
		File.WriteAllText(Path.Combine(android, "config.xml"), "<games>" + string.Concat(new[] { 2, 3, 4, 5, 6, 12, 1 }.Select(id =>
			"<game id=\"" + id + "\" ganre=\"all\" category=\"" + (id < 5 ? "new" : "top") + "\" priority=\"hi\" url=\"game" + id + "\" ban=\"" + (id == 1 ? 1 : 0) + "\"/>")) + "</games>");
		string[] ownIds = Game.Play("wait 0.3\ntap 3_adv\ntap sp_all\nwait 0.1\ntap sp_top\nwait 0.1\nlook\n", new Uri(server).AbsoluteUri);
		Assert.Contains("url: market://details?id=game3", ownIds);
		Assert.Equal(6, ownIds.Looks()[0].Count(line => line.Contains("_adv ")));
		Assert.DoesNotContain(ownIds.Looks()[0], line => line.Contains("_ban "));
	}

	[Fact]
	public void OpeningDemoPlaysEachNoteAsItReachesItsKeyThenOpensTheSongs()
	{
		string[] output = Game.Play("wait 0.3\ntap obv_play\nwait 3.5\nlook\nwait 6.5\n");
		string[] falling = output.Looks()[0];
		Assert.Single(falling.Lines("look: normal normal_mode 32.8 4.4 normal 255"));
		Assert.Single(falling.Lines("look: C5 key 35.5 -4.2 "));
		Assert.Single(falling.Lines("look: note60 note 35.5 "));
		Assert.Equal(new[] { "audio: note48 plays rhodes/48 at 0.6", "audio: note60 plays piano/60 at 0.8", "audio: note64 plays piano/64 at 0.8",
			"audio: note67 plays piano/67 at 0.8", "audio: note72 plays piano/72 at 0.8", "scene: select_melody" },
			output.After("scene: piano").Where(line => line.StartsWith("audio: ") || line.StartsWith("scene: ")));
	}

	[Fact]
	public void CatalogueListsNamedCategoriesAndTheirSongs()
	{
		string[] output = Game.Play(Game.ToSongs + "wait 0.1\nlook\ntap Classical\nwait 0.1\nlook\ntap back\nwait 0.1\nlook\ntap Classical\nwait 0.1\ndrag Spring 0 3\nlook\ntap Swan Lake\nwait 0.1\n");
		List<string[]> all = output.Looks();
		Assert.Equal(new[] { "look: category(Clone) cat -3.7 0.27 classic.png 255 ", "look: name Untagged -3.7 -0.44 - - Classical",
			"look: category(Clone) cat 0 0.27 kids.png 255 ", "look: name Untagged 0 -0.44 - - Children" }, all[0].Where(line => !line.Contains(" freeplay ") && !line.Contains(" exit ")));
		string[] looks = all[1];
		Assert.Single(looks.Lines("look: back back -7.8 4.4 "));
		Assert.Equal(6, looks.Lines("look: line(Clone) play 0 ").Length);
		Assert.Equal(new[] { "Beethoven", "Ode to Joy", "Beethoven", "Fur Elise", "Pachelbel", "Canon in D", "Bach", "Minuet in G", "Vivaldi", "Spring", "Tchaikovsky", "Swan Lake" },
			looks.Where(line => line.StartsWith("look: Author ") || line.StartsWith("look: SongName ")).Select(line => line.Split(" - - ")[1]));
		Assert.Single(looks.Lines("look: icon Untagged -5.6 0.87 ode.png 255"));
		Assert.Equal(all[0], all[2]);
		Assert.Single(all[3].Lines("look: back back -7.8 2.9 "));
		Assert.Equal("scene: piano", output.Lines("scene: ").Last());
	}

	[Fact]
	public void PreviewPlaysTheMelodyInTimeAndStops()
	{
		string[] output = Game.Play(Game.ToSongs + "tap Children\ntap demoplay\nwait 0.2\nlook\nwait 1\nlook\ntap demoplay 2\nwait 0.15\ntap demoplay 2\nwait 1\nlook\n");
		List<string[]> looks = output.Looks();
		string[] twinkle = output.After("scene: select_melody").TakeWhile(line => !line.StartsWith("look: time ")).ToArray();
		Assert.Equal(2, twinkle.Lines("audio: One shot audio plays piano/60 at 0.9").Length);
		Assert.Single(looks[0].Lines("look: demoplay demoplay 5 0.87 demo_stop 255"));
		Assert.Equal(new[] { "67", "67", "69", "69", "67" }, output.AfterLook(0).Select(line => line.Split('/')[1].Split(' ')[0]));
		Assert.Single(looks[1].Lines("look: demoplay demoplay 5 0.87 demo_play 255"));
		Assert.Equal(2, output.AfterLook(1).Lines("audio: One shot audio plays piano/60").Length);
		Assert.Equal(2, looks[2].Lines("look: demoplay demoplay 5 ").Count(line => line.Contains(" demo_play ")));
	}

	[Fact]
	public void SlowModeStopsEachMelodyNoteUntilItsKeyIsTapped()
	{
		string[] output = Game.Play(Game.ToSongs + "tap Classical\nwait 0.1\ntap Ode to Joy\nwait 5\nlook\ntap F5\nwait 1\nlook\ntap E5\nwait 0.1\nlook\n");
		List<string[]> looks = output.Looks();
		Assert.Single(looks[0].Lines("look: name Untagged 41 4.1 - - Ode to Joy"));
		Assert.Single(looks[0].Lines("look: author Untagged 41 4.6 - - Beethoven"));
		Assert.Single(looks[0].Lines("look: slow slow_mode 34.2 4.4 slow 255"));
		Assert.Equal("audio: note48 plays rhodes/48 at 0.6", output.After("scene: piano")[0]);
		Assert.Equal("look: note64 note 37.5 -3.54 note2 255 ", looks[0].Lines("look: note64 ")[0]);
		Assert.Equal("audio: F5 plays piano/65 at 1", output.AfterLook(0)[0]);
		Assert.Equal(looks[0].Lines("look: note"), looks[1].Lines("look: note"));
		Assert.Equal("audio: E5 plays piano/64 at 1", output.AfterLook(1)[0]);
		Assert.Equal(new[] { "look: note64 note 37.5 -2.78 note2 255 ", "look: note64 note 37.5 2.02 note2 255 " }, looks[2].Lines("look: note64 "));
	}

	[Fact]
	public void ModesRestartTheSongAndLightTheirButtonUntilTheSongEnds()
	{
		string[] output = Game.Play(Game.ToSongs + "tap Children\nwait 0.1\ntap Twinkle Twinkle\nwait 1\ntap step\nwait 0.3\nlook\ntap C5\nwait 0.3\nlook\ntap normal\nwait 10\nlook\ntap slow\nwait 0.3\nlook\n");
		List<string[]> looks = output.Looks();
		Assert.Equal(new[] { "normal 55", "slow 55", "step 255" }, Buttons(looks[0]));
		Assert.Equal(7, looks[0].Lines("look: note").Length);
		Assert.Equal(6, looks[1].Lines("look: note").Length);
		Assert.Equal(new[] { "normal 255", "slow 55", "step 55" }, Buttons(looks[2]));
		Assert.Equal(new[] { "60", "60", "67", "67", "69", "69", "67" }, output.AfterLook(1).Lines("audio: note").Select(line => line.Split('/')[1].Split(' ')[0]));
		Assert.Single(looks[2].Lines("look: replay "));
		Assert.Equal(Buttons(looks[2]), Buttons(looks[3]));
		Assert.Empty(looks[3].Lines("look: note"));
	}

	static IEnumerable<string> Buttons(string[] look)
	{
		return look.Where(line => line.Contains("_mode ")).Select(line => line.Split(' ')[1] + " " + line.Split(' ')[6]);
	}

	[Fact]
	public void FreePlaySoundsTappedKeysAndScrollsTheKeyboard()
	{
		string drags = string.Concat(Enumerable.Repeat("drag pianoroll 8 0\n", 8));
		string[] output = Game.Play(Game.ToSongs + "tap freeplay\nwait 0.1\ntap C5\nlook\ndrag pianoroll -8 0\nlook\ndrag pianoroll -8 0\ndrag pianoroll -8 0\ndrag pianoroll -8 0\nlook\n"
			+ drags + "look\ntap back\nwait 0.1\ntap Classical\nwait 0.1\ntap Canon in D\nwait 4\nlook\n");
		List<string[]> looks = output.Looks();
		Assert.Single(looks[0].Lines("look: author Untagged 41 4.6 - - free play"));
		Assert.Contains("audio: C5 plays piano/60 at 1", output);
		Assert.Single(looks[0].Lines("look: C5 key 35.5 -4.2 white_pressed 255"));
		Assert.Equal(new[] { "30.2", "38.2", "56.9", "-2.5" }, looks.Take(4).Select(look => look.Lines("look: back ")[0].Split(' ')[3]));
		Assert.True(float.Parse(looks[4].Lines("look: back ")[0].Split(' ')[3]) > 31);
	}

	[Fact]
	public void InstrumentsCycleAndKeysAndNotesPlayTheirClips()
	{
		string[] output = Game.Play(Game.ToSongs + "tap Children\nwait 0.1\ntap Happy Birthday\ntap normal\ntap instrument\nlook\nwait 6\ntap C5\ntap instrument\nlook\ntap C5\ntap instrument\nlook\ntap C5\n");
		Assert.Equal(new[] { "rhodes", "strings", "piano" }, output.Looks().Select(look => look.Lines("look: instrument ")[0].Split(' ')[5]));
		Assert.Equal(6, output.After("scene: piano").Lines("audio: note").Count(line => line.Contains(" plays rhodes/")));
		Assert.Equal(new[] { "rhodes/60", "strings/60", "piano/60" }, output.Lines("audio: C5 plays ").Select(line => line.Split(' ')[3]).Distinct());
	}

	[Fact]
	public void EndPanelSuggestsSongsRatesOnceReplaysAndShowsAds()
	{
		string[] keys = { "C5", "C5", "G5", "G5", "A5", "A5", "G5" };
		string twinkle = Game.ToSongs + "tap Children\nwait 0.1\ntap Twinkle Twinkle\nwait 4\n" + string.Concat(keys.Select(key => "wait 1\ntap " + key + "\n"));
		string[] output = Game.Play(twinkle + "wait 4\nlook\ntap random4\ntap random4\ntap random4\ntap replay\nwait 0.1\nlook\ntap normal\nwait 10\nlook\ntap random4\nwait 0.1\nlook\n");
		List<string[]> looks = output.Looks();
		string[] ads = { "ads: Chartboost interstitial Default", "ads: AdMob init " + AdCounters.giad, "ads: AdMob load interstitial", "ads: AdMob show interstitial" };
		Assert.Equal(ads, output.After("scene: piano").TakeWhile(line => !line.StartsWith("look: ")).Lines("ads: "));
		Assert.Equal(new[] { "twinkle.png", "spring.png", "birthday.png", "rateme" }, looks[0].Lines("look: random").Select(line => line.Split(' ')[5]));
		Assert.Equal(new[] { "url: market://details?id=com.sylazo.playpiano" }, output.Lines("url: "));
		Assert.Empty(looks[1].Lines("look: random"));
		Assert.Single(looks[1].Lines("look: note60 note 35.5 4.34 "));
		Assert.Equal(ads, output.AfterLook(1).Lines("ads: "));
		Assert.Equal("birthday.png", looks[2].Lines("look: random4 ")[0].Split(' ')[5]);
		Assert.Single(looks[3].Lines("look: name Untagged 41 4.1 - - Happy Birthday"));
		string[] spring = Game.Play(twinkle + "wait 4\ntap random2\nwait 0.1\nlook\n");
		Assert.Empty(spring.Lines("url: "));
		Assert.Equal(new[] { "look: name Untagged 41 4.1 - - Spring", "look: note64 note 37.5 4.34 note2 255 " },
			spring.Looks()[0].Where(line => line.StartsWith("look: name ") || line.StartsWith("look: note")));
	}

	[Fact]
	public void BackLeavesThePianoAndPlayRestartsTheSongInNormalMode()
	{
		string[] output = Game.Play(Game.ToSongs + "tap Children\nwait 0.1\ntap Twinkle Twinkle\nwait 2\ntap play\nwait 0.1\nlook\nwait 8\ntap back\nwait 0.1\n");
		Assert.Equal(new[] { "look: note60 note 35.5 4.34 note0 255 " }, output.Looks()[0].Lines("look: note"));
		Assert.Equal(7, output.AfterLook(0).Lines("audio: note").Length);
		Assert.Equal("scene: select_melody", output.Lines("scene: ").Last());
		string[] afterDemo = Game.Play("wait 0.3\ntap obv_play\nwait 1\ntap back\nwait 0.3\ntap Children\nwait 0.1\ntap Twinkle Twinkle\nwait 1\ntap normal\nwait 12\nlook\n");
		string[] endPanel = afterDemo.Looks()[0];
		Assert.Equal(4, endPanel.Lines("look: random").Length);
		Assert.Single(endPanel.Lines("look: replay "));
		Assert.Contains("ads: Chartboost interstitial Default", afterDemo);
	}

	[Fact]
	public void ExitShowsThePromotionPanelWhoseExitIconQuits()
	{
		string[] output = Game.Play(Game.ToSongs + "tap exit\nwait 0.1\nlook\ntap 2_adv\ntap obv_play\nlook\n");
		string[] panel = output.Looks()[0];
		Assert.Single(panel.Lines("look: obv_play Untagged 993.26 998.31 exit_ico 255"));
		Assert.Single(panel.Lines("look: iconGame Untagged 993.26 1004.21 - 255"));
		Assert.Equal(new[] { "analytics: Game - 11 / click game / id - 2 / 1", "url: market://details?id=com.valratia.guitar", "quit", "" }, output.AfterLook(0));
	}

	[Fact]
	public void PianoCameraShowsTheKeysAroundIt()
	{
		string[] output = Game.Play(Game.ToSongs + "tap freeplay\nwait 0.1\ntap D4\ntap C4\ntap G6\ntap G6#\n");
		Assert.Equal(new[] { "audio: D4 plays piano/50 at 1", "player: C4 is off the screen", "audio: G6 plays piano/79 at 1", "player: G6# is off the screen", "" },
			output.After("scene: piano"));
	}
}
