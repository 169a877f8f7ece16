// The host's part, which Unity plays for the game: builds the scenes in code, loads "start", runs frames
// and turns the typed commands tap, drag, wait and look into taps on the screen.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Reads commands from standard input until it ends; the first word of each line chooses the
	/// action, and the remaining words give an object name and numbers.
	/// </summary>
	static void Main()
	{
		// Each builder is registered under the scene name the game passes to
		// Application.LoadLevel, which as shown only prints that name and stores it in Host.level.
		Host.Register("start", StartScene);
		Host.Register("piano", PianoScene);
		Host.Register("select_melody", SelectMelodyScene);
		Application.LoadLevel("start");
		Host.Frame();
		for (string line; (line = Console.ReadLine()) != null; )
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines whose first word starts with # are skipped, so command scripts
			// can carry comments.
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			// n stays 1 unless a tap ends in an integer. "tap C# 2" taps the second object called
			// C#, while "tap 3" has only two words and so looks for an object named 3. "drag note
			// 1.5 -2" takes everything between the command and the last two numbers as the name,
			// so names may contain spaces.
			int n = 1;
			// wait takes seconds at 60 frames a second, rounded: wait 0.5 runs 30 frames and wait
			// 0.001 runs none.
			if (words[0] == "wait") for (int frames = (int)Math.Round(float.Parse(words[1]) * 60); frames > 0; frames--) Host.Frame();
			else if (words[0] == "look") Look();
			else if (words[0] == "drag") Drag(string.Join(" ", words, 1, words.Length - 3), float.Parse(words[words.Length - 2]), float.Parse(words[words.Length - 1]), 1, 10);
			else if (words[0] == "tap" && words.Length > 2 && int.TryParse(words[words.Length - 1], out n)) Drag(string.Join(" ", words, 1, words.Length - 2), 0, 0, n, 0);
			else if (words[0] == "tap") Drag(string.Join(" ", words, 1, words.Length - 1), 0, 0, 1, 0);
			else Console.WriteLine("player: unknown command " + words[0]);
		}
	}

	/// <summary>
	/// Finds the nth object, counted from 1, whose name or TextMesh text equals name. It presses at
	/// that object's screen point and releases at the point offset by dx, dy world units; a tap is
	/// a drag with no offset and no moves.
	/// </summary>
	static void Drag(string name, float dx, float dy, int nth, int moves)
	{
		// Matches come in the order Host.Objects yields them; an nth below 1 or beyond the match
		// count leaves target null.
		GameObject target = Host.Objects().Where(g => g.name == name || (g.GetComponent<TextMesh>() != null && g.GetComponent<TextMesh>().text == name)).ElementAtOrDefault(nth - 1);
		if (target == null)
		{
			Console.WriteLine("player: no " + name);
			return;
		}
		Camera cam = Camera.main;
		// With a camera of orthographic size 5 at (0, 0) on the 1280 by 720 screen, one world unit
		// is 72 pixels, so sp_all at (-4, 1.6) lands at (352, 475.2).
		Vector3 from = cam.WorldToScreenPoint(target.transform.position), to = cam.WorldToScreenPoint(target.transform.position + new Vector3(dx, dy));
		// Only the press point must lie on the screen; the end of a drag may fall outside it.
		if (from.x < 0 || from.y < 0 || from.x > Screen.width || from.y > Screen.height)
		{
			Console.WriteLine("player: " + name + " is off the screen");
			return;
		}
		// The mouse gets one frame with the flag false at from, then moves + 1 frames with it
		// true, then one frame with it false at to.
		Host.Mouse(from, false);
		Host.Frame();
		for (int i = 0; i <= moves; i++)
		{
			// With 10 moves, step i lies i/10 of the way, so the held frames end exactly at to.
			// Math.Max keeps a tap (moves 0) from dividing by zero and gives it a single held
			// frame at from.
			Host.Mouse(from + (to - from) * ((float)i / Math.Max(moves, 1)), true);
			Host.Frame();
		}
		Host.Mouse(to, false);
		Host.Frame();
	}

	/// <summary>
	/// Prints the time, then one line for each object that has a sprite renderer, text or collider.
	/// Each line gives name, tag, x and y to at most two decimals (2 prints as 2), sprite name or
	/// -, alpha from 0 to 255 or -, then any text.
	/// </summary>
	static void Look()
	{
		Console.WriteLine("look: time " + Time.time.ToString("0.##"));
		foreach (GameObject g in Host.Objects())
		{
			SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
			TextMesh text = g.GetComponent<TextMesh>();
			if (sr == null && text == null && g.GetComponent<Collider2D>() == null) continue;
			Vector3 at = g.transform.position;
			Console.WriteLine("look: " + g.name + " " + g.tag + " " + at.x.ToString("0.##") + " " + at.y.ToString("0.##") + " "
				+ (sr == null || sr.sprite == null ? "-" : sr.sprite.name) + " " + (sr == null ? "-" : sr.color.a + "") + " " + (text == null ? "" : text.text));
		}
	}

	/// <summary>
	/// Adds a SpriteRenderer only when a sprite name is given, and a BoxCollider2D of width by
	/// height only when width is positive. With width 0, tap can still find the object by name, but
	/// raycasts cannot hit it.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x, float y, float z = 0, string tag = "Untagged", float width = 0, float height = 0, string sprite = null)
	{
		GameObject g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.parent = parent.transform;
		// This is set after parenting because the parent setter keeps the world position; set
		// earlier, x, y and z would end up as world coordinates rather than offsets from the
		// parent.
		g.transform.localPosition = new Vector3(x, y, z);
		if (sprite != null) g.AddComponent<SpriteRenderer>().sprite = Blank(sprite);
		if (width > 0) g.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return g;
	}

	/// <summary>
	/// These sprites carry no image; the name is the only thing Look can print for them.
	/// </summary>
	static Sprite Blank(string name)
	{
		Sprite s = Sprite.Create(null, new Rect(), new Vector2());
		s.name = name;
		return s;
	}

	/// <summary>
	/// Text objects have no sprite or collider, yet Look still lists them and Drag can find them by
	/// their text.
	/// </summary>
	static GameObject Text(string name, GameObject parent, float x, float y, string text = "")
	{
		GameObject g = Make(name, parent, x, y);
		g.AddComponent<TextMesh>().text = text;
		return g;
	}

	/// <summary>
	/// The root is named valratia, the name caltaza.Hide looks up with GameObject.Find.
	/// </summary>
	static void StartScene()
	{
		GameObject panel = new GameObject("valratia");
		CGoogleAnalytics analytics = panel.AddComponent<CGoogleAnalytics>();
		Make("Camera", panel, 0, 0, -10, "MainCamera").AddComponent<Camera>();
		GameObject lands = Make("Lands", panel, 0, 0);
		Make("sp_all", lands, -4, 1.6f, 0, "Untagged", 1.4f, 0.6f, "sp_all");
		Make("sp_new", lands, -4, 0.8f, 0, "Untagged", 1.4f, 0.6f, "sp_new");
		Make("sp_top", lands, -4, 0, 0, "Untagged", 1.4f, 0.6f, "sp_top");
		Make("iconGame", lands, -4, 2.5f, 0, "Untagged", 0, 0, "iconGame");
		Make("obv_play", lands, -4, -1, 0, "Untagged", 1.4f, 0.8f, "obv_play");
		Make("obv_fb", lands, -4.6f, -2.2f, 0, "Untagged", 0.8f, 0.6f, "obv_fb");
		Make("obv_caltaza", lands, -3.4f, -2.2f, 0, "Untagged", 0.8f, 0.6f, "obv_caltaza");
		GameObject port = Make("Port", panel, 0, 0);
		port.SetActive(false);
		valratia promotion = panel.AddComponent<valratia>();
		promotion.Analytics = analytics;
		promotion.Port = port;
		promotion.Lands = lands;
		promotion.this_game = 11;
		promotion.Your_ico = Blank("your_ico");
		promotion.exit_ico = Blank("exit_ico");
		// Children made under a template after Host.Prefab, such as procloop, are copied along
		// with it, because Object.Instantiate clones the whole child tree.
		promotion.AdvThumbnailPrefab = Host.Prefab(Make("adv", null, 0, 0, 0, "Untagged", 1, 1, "adv"));
		Make("procloop", promotion.AdvThumbnailPrefab, 0, 0, -0.1f, "Untagged", 0, 0, "procloop");
		promotion.AdvBannerPrefab = Host.Prefab(Make("ban", null, 0, 0, 0, "Untagged", 1, 1, "ban"));
		Make("procloop", promotion.AdvBannerPrefab, 0, 0, -0.1f, "Untagged", 0, 0, "procloop");
		// Both badges start inactive in the banner template, and copies keep the active flag of
		// each child.
		Make("newgames", promotion.AdvBannerPrefab, -0.3f, 0.3f, 0, "Untagged", 0, 0, "newgames").SetActive(false);
		Make("topgames", promotion.AdvBannerPrefab, -0.3f, 0.3f, 0, "Untagged", 0, 0, "topgames").SetActive(false);
		new GameObject("controler").AddComponent<controler>();
		new GameObject("ChartboostAdListener").AddComponent<ChartboostAdListener>();
	}

	static void PianoScene()
	{
		GameObject cam = Make("Main Camera", null, 38, 0, -10, "MainCamera");
		cam.AddComponent<Camera>();
		camera_helper fit = cam.AddComponent<camera_helper>();
		fit.targetWidth = 1280;
		fit.pixelsToUnits = 72;
		// The buttons are children of the camera at local z 5, which puts them at world z -5 and
		// moves them with the camera.
		Make("back", cam, -7.8f, 4.4f, 5, "back", 1, 0.6f, "back");
		Make("play", cam, -6.6f, 4.4f, 5, "play", 1, 0.6f, "play");
		mode_switcher modes = Make("normal", cam, -5.2f, 4.4f, 5, "normal_mode", 1.2f, 0.6f, "normal").AddComponent<mode_switcher>();
		modes.slow = Make("slow", cam, -3.8f, 4.4f, 5, "slow_mode", 1.2f, 0.6f, "slow");
		modes.step = Make("step", cam, -2.4f, 4.4f, 5, "step_mode", 1.2f, 0.6f, "step");
		instrumetn_switcher instrument = Make("instrument", cam, -0.8f, 4.4f, 5, "Untagged", 1.4f, 0.6f, "piano").AddComponent<instrumetn_switcher>();
		instrument.inst1 = Blank("piano");
		instrument.inst2 = Blank("rhodes");
		instrument.inst3 = Blank("strings");
		GameObject note = Host.Prefab(Make("note", null, 0, 0, 0, "note", 0.3f, 0.4f, "note"));
		note.AddComponent<AudioSource>();
		note.AddComponent<ParticleSystem>();
		note.AddComponent<notes>();
		GameObject end = Host.Prefab(Make("end", null, 0, 0));
		for (int i = 1; i <= 4; i++)
		{
			// The four buttons go in the end template at x = i*2 - 5, which gives -3, -1, 1 and 3.
			random_song song = Make("random" + i, end, i * 2 - 5, 0.6f, 0, "Untagged", 1.6f, 1.6f, "random").AddComponent<random_song>();
			song.id = i;
			song.rateme = Blank("rateme");
		}
		Make("replay", end, 0, -1.4f, 0, "replay", 1.6f, 0.8f, "replay");
		spawn notes = Make("spawn", null, 0, 4.5f).AddComponent<spawn>();
		notes.author = Text("author", cam, 3, 4.6f);
		notes.name = Text("name", cam, 3, 4.1f);
		notes.endlevel = end;
		notes.g_note = note;
		notes.sp_note = Enumerable.Range(0, 12).Select(i => Blank("note" + i)).ToArray();
		// Colours run from (255, 0, 0) at index 0 to (255, 220, 0) at index 11, with green rising
		// 20 each step, so i*20 always fits in a byte.
		notes.sp_color = Enumerable.Range(0, 12).Select(i => new Color32(255, (byte)(i * 20), 0, 255)).ToArray();
		GameObject part = Host.Prefab(Make("part", null, 0, 0));
		string[] names = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
		// White keys sit one unit apart, from 0.5 to 6.5 and 0.6 wide. The five sharps sit halfway
		// between them, 0.3 wide and at z -1, so no two key boxes overlap.
		float[] places = { 0.5f, 1, 1.5f, 2, 2.5f, 3.5f, 4, 4.5f, 5, 5.5f, 6, 6.5f };
		for (int i = 0; i < 12; i++)
		{
			string colour = names[i].EndsWith("#") ? "black" : "white";
			GameObject key = Make(names[i], part, places[i], 0, colour == "black" ? -1 : 0, "key", colour == "black" ? 0.3f : 0.6f, 1, colour);
			key.AddComponent<AudioSource>();
			PianoKey pianoKey = key.AddComponent<PianoKey>();
			pianoKey.onSprite = Blank(colour);
			// Each key gets its colour sprite and the matching _pressed one, for example white and
			// white_pressed.
			pianoKey.off = Blank(colour + "_pressed");
		}
		piano_roll roll = Make("piano_roll", null, 0, -4.2f).AddComponent<piano_roll>();
		roll.part = part;
		roll.cam = cam;
		// This 18 by 7 box lies at world z 5, behind the buttons at z -5; when hits tie on
		// distance, Raycast ranks lower z first, so the buttons win.
		Make("pianoroll", cam, 0, 0.5f, 15, "pianoroll", 18, 7);
	}

	/// <summary>
	/// Builds the melody menu: the camera buttons, a hidden "no connection" text and two templates,
	/// category and line, whose children are copied together with them.
	/// </summary>
	static void SelectMelodyScene()
	{
		GameObject cam = Make("Main Camera", null, 0, 0, -10, "MainCamera");
		cam.AddComponent<Camera>();
		select_melody menu = new GameObject("select_melody").AddComponent<select_melody>();
		menu.cam = cam;
		menu.back = Make("back", cam, -7.8f, 4.4f, 5, "back", 1, 0.6f, "back");
		Make("freeplay", cam, 7.4f, 4.4f, 5, "freeplay", 1.6f, 0.6f, "freeplay");
		Make("exit", cam, 7.8f, -4.4f, 5, "exit", 1, 0.6f, "exit");
		menu.error = Text("error", cam, 0, 0, "no connection");
		menu.error.SetActive(false);
		menu.demo_play = Blank("demo_play");
		menu.demo_stop = Blank("demo_stop");
		menu.category = Host.Prefab(Make("category", null, 0, 0, 0, "cat", 3.4f, 2, "category"));
		menu.category.AddComponent<idcat>();
		Text("name", menu.category, 0, -0.7f);
		menu.line = Host.Prefab(Make("line", null, 0, 0, 0, "play", 14, 0.9f, "line"));
		menu.line.AddComponent<idcat>();
		Text("Author", menu.line, -3, 0.2f);
		Text("SongName", menu.line, -3, -0.2f);
		Make("play", menu.line, 3, 0, 0, "play", 1, 0.8f, "play").AddComponent<idcat>();
		GameObject demo = Make("demoplay", menu.line, 5, 0, -1, "demoplay", 0.8f, 0.8f);
		// The SpriteRenderer is added separately so that it holds the same sprite object as
		// menu.demo_play rather than a new blank one.
		demo.AddComponent<SpriteRenderer>().sprite = menu.demo_play;
		demo.AddComponent<idcat>();
		Make("icon", menu.line, -5.6f, 0, 0, "Untagged", 0, 0, "icon");
	}
}
