using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void PromotionPicksFollowCategoryBannerShowGenreAndPriority()
	{
		string[] output = Game.Play("wait 0.3\n" + string.Concat(Enumerable.Repeat("tap sp_new\nwait 0.05\ntap sp_top\nwait 0.05\ntap sp_all\nwait 0.05\n", 10)));
		List<List<string>> picks = new List<List<string>>();
		foreach (string line in output.Lines("analytics: Game - 11 / show "))
		{
			if (line.Contains(" show baner ")) picks.Add(new List<string>());
			picks.Last().Add(line.Split(' ')[10]);
		}
		List<List<string>> news = picks.Where((pick, i) => i % 3 == 1).ToList(), tops = picks.Where((pick, i) => i % 3 == 2).ToList();
		Assert.Equal(31, picks.Count);
		Assert.All(picks, pick => Assert.Equal(7, pick.Distinct().Count()));
		Assert.All(news, pick => Assert.Equal("1", pick[0]));
		Assert.All(tops, pick => Assert.Equal("5", pick[0]));
		Assert.All(picks, pick => Assert.Contains(pick[0], new[] { "1", "5" }));
		Assert.DoesNotContain(picks.SelectMany(pick => pick), id => id == "9" || id == "10" || id == "11");
		Assert.InRange(news.Count(pick => pick.Contains("8")), 0, 2);
		Assert.InRange(news.Count(pick => pick.Contains("6")), 8, 10);
		Assert.True(tops.Count(pick => pick.Contains("4")) < tops.Count(pick => pick.Contains("2")));
		Assert.True(tops.Count(pick => pick.Contains("4")) < tops.Count(pick => pick.Contains("1")));
	}

	[Fact]
	public void SongsFallAtTheirCatalogueTempoOr120()
	{
		string[] output = Game.Play(Game.ToSongs + "tap Children\nwait 0.1\ntap Happy Birthday\nwait 2\nlook\ntap back\nwait 0.1\ntap Children\nwait 0.1\ntap Twinkle Twinkle\nwait 2\nlook\n");
		float[] gaps = output.Looks().Select(look => Y(look.Lines("look: note")[1]) - Y(look.Lines("look: note")[0])).ToArray();
		Assert.InRange(gaps[0], 0.9f, 1.05f);
		Assert.InRange(gaps[1], 1.25f, 1.35f);
	}

	static float Y(string line)
	{
		return float.Parse(line.Split(' ')[4]);
	}

	[Fact]
	public void WithoutServerThePanelHidesItselfAndTheSongListShowsItsError()
	{
		string[] output = Game.Play("wait 0.3\nlook\nwait 10\nlook\n", "file:///nonexistent");
		Assert.Equal(new[] { "scene: start", "analytics: session", "scene: piano" }, output.Take(3));
		Assert.Equal(5, output.Lines("audio: note").Length);
		Assert.Equal("scene: select_melody", output.Lines("scene: ").Last());
		Assert.Equal(new[] { "look: error Untagged 0 0 - - no connection" }, output.Looks()[1].Where(line => !line.Contains(" freeplay ") && !line.Contains(" exit ")));
	}
}

[Collection("engine")]
public class AdTests
{
	[Fact]
	public void AnInterstitialChartboostCannotFillGoesToAdMob()
	{
		new GameObject("ChartboostAdListener").AddComponent<ChartboostAdListener>();
		int cb = AdCounters.cb, am = AdCounters.am;
		AdCounters.show();
		Assert.Equal(cb, AdCounters.cb);
		Assert.Equal(am + 1, AdCounters.am);
	}
}
