/*
 * Builds a panel that promotes other games from a remote XML list and opens a chosen game's store
 * page on click. Start lays out the portrait or landscape panel, picks the platform path and
 * starts the config download. CONFWWW fills advgame, and once that array is non-null, Update picks
 * one banner and two rows of three thumbnails. It instantiates them as children and starts one
 * image download per item, which swaps in the sprite when it arrives. The swit flag gates this
 * rebuild: tab clicks and orientation changes clear it, so the next frame rebuilds the panel.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using UnityEngine;

public class valratia : MonoBehaviour
{
	public bool genre_casual;

	public bool genre_core;

	public bool genre_chd;

	public bool genre_all = true;

	public bool genre_plm;

	private string genre;

	/// <summary>
	/// Id of the running game; it is never offered as a banner or thumbnail.
	/// </summary>
	public int this_game;

	private RaycastHit2D hit;

	private bool push;

	public string selected;

	private GameObject gall;

	private GameObject gnew;

	private GameObject gtop;

	public GameObject AdvThumbnailPrefab;

	public GameObject AdvBannerPrefab;

	public GameObject Port;

	public GameObject Lands;

	private RuntimePlatform os;

	public CGoogleAnalytics Analytics;

	public advgames[] advgame;

	private bool first_load;

	private bool swit;

	private int game_count;

	private ScreenOrientation scro;

	public Sprite Your_ico;

	public Sprite exit_ico;

	private bool _exit_;

	/// <summary>
	/// Puts the exit sprite on the play button and clears the game icon; the flag makes Update
	/// reapply this after rotation.
	/// </summary>
	public void setSpriteExit()
	{
		GameObject.Find("obv_play").GetComponent<SpriteRenderer>().sprite = this.exit_ico;
		GameObject.Find("iconGame").GetComponent<SpriteRenderer>().sprite = null;
		this._exit_ = true;
	}

	/// <summary>
	/// Starts the config download from the Android path by default. Only the iPhone platform
	/// switches to the iOS path, so any other platform uses the Android list. os must already be
	/// set, which Start does just before calling this.
	/// </summary>
	public void LoadConfig()
	{
		string url = "http://valratia.example/promotion/android/";
		if (this.os != RuntimePlatform.Android)
		{
			if (this.os == RuntimePlatform.IPhonePlayer)
			{
				url = "http://valratia.example/promotion/ios/";
			}
		}
		else
		{
			url = "http://valratia.example/promotion/android/";
		}
		url += "config.xml";
		base.StartCoroutine(this.CONFWWW(url));
	}

	/// <summary>
	/// On any download error, clears caltaza.isConnection, which lets Update hide the panel. On
	/// success, it counts the game elements with a DOM pass and sizes advgame to that count. A
	/// second, streaming pass then fills the slots in document order, one per node named game. The
	/// body after the yield runs within a single frame, so Update never sees a half-filled array.
	/// </summary>
	private IEnumerator CONFWWW(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			caltaza.isConnection = false;
		}
		if (www.error == null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(www.text);
			// Disabling XmlResolver keeps both parsers from fetching external resources referenced
			// by the downloaded text.
			XmlNodeList dataList = xmlDoc.GetElementsByTagName("game");
			int countgame = dataList.Count;
			XmlTextReader xmlReader = new XmlTextReader(new StringReader(www.text));
			xmlReader.XmlResolver = null;
			if (countgame > 0)
			{
				this.advgame = new advgames[countgame];
				int i = 0;
				while (xmlReader.Read())
				{
					if (xmlReader.Name == "game")
					{
						string id = xmlReader.GetAttribute("id");
						string name = xmlReader.GetAttribute("name");
						string genre = xmlReader.GetAttribute("ganre");
						string category = xmlReader.GetAttribute("category");
						string priority = xmlReader.GetAttribute("priority");
						string game_url = xmlReader.GetAttribute("url");
						// Any show attribute, whatever its value, hides the entry; omitting it
						// keeps the entry visible.
						bool show = true;
						int force = 0;
						if (xmlReader.GetAttribute("show") != null)
						{
							show = false;
						}
						string banner = xmlReader.GetAttribute("ban");
						if (xmlReader.GetAttribute("force") != null)
						{
							// force, id and ban are parsed with int.Parse, so a non-numeric or
							// missing id or ban value throws and ends the coroutine.
							force = int.Parse(xmlReader.GetAttribute("force"));
						}
						this.advgame[i].id = int.Parse(id);
						this.advgame[i].name = name;
						this.advgame[i].Category = category;
						this.advgame[i].priority = priority;
						this.advgame[i].url = game_url;
						this.advgame[i].show = show;
						this.advgame[i].force = force;
						this.advgame[i].ganre = genre;
						this.advgame[i].banner = int.Parse(banner);
						i++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts non-overlapping matches by the length removed when every match is deleted. For
	/// example, needle "new" in "newtop" gives (6 - 3) / 3 = 1. needle must be non-empty because
	/// its length is the divisor.
	/// </summary>
	private int countOccurences(string needle, string haystack)
	{
		return (haystack.Length - haystack.Replace(needle, string.Empty).Length) / needle.Length;
	}

	/// <summary>
	/// Builds the thumbnail image URL with a two-digit id. For example, id 7 gives adv_07.png and
	/// id 12 gives adv_12.png.
	/// </summary>
	private void LoadADV(int id_game, GameObject g)
	{
		string url = "http://valratia.example/promotion/android/adv/";
		if (this.os != RuntimePlatform.Android)
		{
			if (this.os == RuntimePlatform.IPhonePlayer)
			{
				url = "http://valratia.example/promotion/ios/adv/";
			}
		}
		else
		{
			url = "http://valratia.example/promotion/android/adv/";
		}
		if (id_game < 10)
		{
			url = url + "adv_0" + id_game.ToString() + ".png";
		}
		if (id_game > 9)
		{
			url = url + "adv_" + id_game.ToString() + ".png";
		}
		base.StartCoroutine(this.ADVWWW(url, g, id_game));
	}

	/// <summary>
	/// Turns the downloaded texture into a full-size sprite with a centred pivot and assigns it to
	/// g. It then removes g's child named procloop. If g was destroyed during the download, the
	/// sprite is dropped.
	/// </summary>
	private IEnumerator ADVWWW(string url, GameObject g, int id_game)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			caltaza.isConnection = false;
		}
		if (www.error == null)
		{
			Sprite spr = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
			spr.name = "adv_" + id_game.ToString() + ".png";
			if (g != null)
			{
				g.GetComponent<SpriteRenderer>().sprite = spr;
				foreach (Transform transform in g.transform)
				{
					if (transform.gameObject.name == "procloop")
					{
						UnityEngine.Object.DestroyObject(transform.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Same URL scheme as LoadADV, but from the banners folder with bann_ prefixes and .jpg files;
	/// id 3 gives bann_03.jpg.
	/// </summary>
	private void LoadBanADV(int id_game, GameObject g)
	{
		string url = "http://valratia.example/promotion/android/banners/";
		if (this.os != RuntimePlatform.Android)
		{
			if (this.os == RuntimePlatform.IPhonePlayer)
			{
				url = "http://valratia.example/promotion/ios/banners/";
			}
		}
		else
		{
			url = "http://valratia.example/promotion/android/banners/";
		}
		if (id_game < 10)
		{
			url = url + "bann_0" + id_game.ToString() + ".jpg";
		}
		if (id_game > 9)
		{
			url = url + "bann_" + id_game.ToString() + ".jpg";
		}
		base.StartCoroutine(this.ADVBANWWW(url, g, id_game));
	}

	/// <summary>
	/// After the sprite is set, each child of the banner is checked against the game's category.
	/// The newgames child is activated for a "new" category and the topgames child for a "top"
	/// category, and "top" wins if both appear. The procloop child is destroyed.
	/// </summary>
	private IEnumerator ADVBANWWW(string url, GameObject g, int id_game)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			caltaza.isConnection = false;
		}
		if (www.error == null)
		{
			Sprite spr = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
			spr.name = "bann_" + id_game.ToString() + ".jpg";
			if (g != null)
			{
				g.GetComponent<SpriteRenderer>().sprite = spr;
				foreach (Transform child in g.transform)
				{
					string cat = string.Empty;
					// Linear lookup of the category by id. If ids repeat, the last match wins; if
					// none matches, cat stays empty and no badge is shown.
					for (int i = 0; i < this.advgame.Length; i++)
					{
						if (this.advgame[i].id == id_game)
						{
							cat = this.advgame[i].Category;
						}
					}
					int act = 0;
					if (this.countOccurences("new", cat) > 0)
					{
						act = 1;
					}
					if (this.countOccurences("top", cat) > 0)
					{
						act = 2;
					}
					switch (act)
					{
					case 1:
						if (child.gameObject.name == "newgames")
						{
							child.gameObject.SetActive(true);
						}
						break;
					case 2:
						if (child.gameObject.name == "topgames")
						{
							child.gameObject.SetActive(true);
						}
						break;
					}
					if (child.gameObject.name == "procloop")
					{
						UnityEngine.Object.DestroyObject(child.gameObject);
					}
				}
			}
		}
	}

	private bool IsConfig()
	{
		return this.advgame != null;
	}

	/// <summary>
	/// Keeps the panel alive across scene loads, such as the one controler triggers.
	/// </summary>
	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void Start()
	{
		// Activates the layout matching the current orientation and scales the whole panel from
		// the camera size. An orthographicSize of 5.28 gives scale 1 in portrait and 1.78 in
		// landscape.
		this.scro = Screen.orientation;
		if (this.scro == ScreenOrientation.Portrait || this.scro == ScreenOrientation.PortraitUpsideDown)
		{
			this.Port.SetActive(true);
		}
		if (this.scro == ScreenOrientation.Landscape || this.scro == ScreenOrientation.LandscapeLeft || this.scro == ScreenOrientation.LandscapeRight)
		{
			this.Lands.SetActive(true);
		}
		if (this.Port.gameObject.activeSelf)
		{
			this.Lands.SetActive(false);
		}
		if (this.scro == ScreenOrientation.Portrait || this.scro == ScreenOrientation.PortraitUpsideDown)
		{
			this.Port.SetActive(true);
			this.Lands.SetActive(false);
			float scale = Camera.main.orthographicSize / 5.28f;
			base.gameObject.transform.localScale = new Vector3(scale, scale, scale);
		}
		if (this.scro == ScreenOrientation.Landscape || this.scro == ScreenOrientation.LandscapeLeft || this.scro == ScreenOrientation.LandscapeRight)
		{
			this.Lands.SetActive(true);
			this.Port.SetActive(false);
			float scale = Camera.main.orthographicSize * 1.78f / 5.28f;
			base.gameObject.transform.localScale = new Vector3(scale, scale, scale);
		}
		// The tab sprites must be found before their colours are set. Only the selected tab is
		// opaque; the others get alpha 0.
		this.gall = GameObject.Find("sp_all");
		this.gnew = GameObject.Find("sp_new");
		this.gtop = GameObject.Find("sp_top");
		this.selected = "all";
		this.gall.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		this.gtop.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
		this.gnew.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
		// The platform is read here, before LoadConfig, because the download URL depends on it.
		this.os = Application.platform;
		GameObject.Find("iconGame").GetComponent<SpriteRenderer>().sprite = this.Your_ico;
		this.LoadConfig();
		this.Analytics.analytics.TrackSession(true);
		// Later checks overwrite earlier ones, so if several flags are set, the order all, cas,
		// cor, chd, plm decides: plm beats chd, and so on. With no flag set, it falls back to
		// "all".
		if (this.genre_all)
		{
			this.genre = "all";
		}
		if (this.genre_casual)
		{
			this.genre = "cas";
		}
		if (this.genre_core)
		{
			this.genre = "cor";
		}
		if (this.genre_chd)
		{
			this.genre = "chd";
		}
		if (this.genre_plm)
		{
			this.genre = "plm";
		}
		if (!this.genre_core && !this.genre_all && !this.genre_casual && !this.genre_chd && !this.genre_plm)
		{
			this.genre_all = true;
			this.genre = "all";
		}
		// Moves the panel far off to (1000, 1000); its contents are positioned locally, relative
		// to this object.
		base.gameObject.transform.position = new Vector3(1000f, 1000f, 0f);
	}

	private void Update()
	{
		// Hides the panel once the logoback object is gone and a download has failed.
		if (GameObject.Find("logoback") == null && !caltaza.isConnection)
		{
			caltaza.Hide();
		}
		// A rotation is handled only after the config has loaded. It swaps layouts, rescales,
		// re-finds the tab sprites and restores the icon or exit sprite. It then reapplies the tab
		// highlight and clears swit so the items are rebuilt for the new layout.
		if (this.IsConfig() && this.scro != Screen.orientation)
		{
			this.scro = Screen.orientation;
			if (this.scro == ScreenOrientation.Portrait || this.scro == ScreenOrientation.PortraitUpsideDown)
			{
				this.Port.SetActive(true);
				this.Lands.SetActive(false);
				float scale = Camera.main.orthographicSize / 5.28f;
				base.gameObject.transform.localScale = new Vector3(scale, scale, scale);
			}
			if (this.scro == ScreenOrientation.Landscape || this.scro == ScreenOrientation.LandscapeLeft || this.scro == ScreenOrientation.LandscapeRight)
			{
				this.Lands.SetActive(true);
				this.Port.SetActive(false);
				float scale = Camera.main.orthographicSize * 1.78f / 5.28f;
				base.gameObject.transform.localScale = new Vector3(scale, scale, scale);
			}
			this.gall = GameObject.Find("sp_all");
			this.gnew = GameObject.Find("sp_new");
			this.gtop = GameObject.Find("sp_top");
			if (!this._exit_)
			{
				GameObject.Find("iconGame").GetComponent<SpriteRenderer>().sprite = this.Your_ico;
			}
			if (this._exit_)
			{
				GameObject.Find("iconGame").GetComponent<SpriteRenderer>().sprite = null;
				this.setSpriteExit();
			}
			switch (this.selected)
			{
			case "all":
				this.selected = "all";
				this.gall.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
				this.gtop.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
				this.gnew.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
				this.swit = false;
				break;
			case "new":
				this.selected = "new";
				this.gall.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
				this.gtop.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
				this.gnew.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
				this.swit = false;
				break;
			case "top":
				this.selected = "top";
				this.gall.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
				this.gtop.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
				this.gnew.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
				this.swit = false;
				break;
			}
		}
		// Rebuild: first destroys the previous children whose names contain _adv or _ban, then
		// picks a new banner and thumbnails.
		if (!this.swit && this.IsConfig())
		{
			this.swit = true;
			int filled = 0;
			foreach (Transform child in base.gameObject.transform)
			{
				if (this.countOccurences("_adv", child.name) > 0 || this.countOccurences("_ban", child.name) > 0)
				{
					UnityEngine.Object.DestroyObject(child.gameObject);
				}
			}
			int bannerId = 0;
			int bannerAttempts = 0;
			// Banner pick, up to 1000 random tries, with 0 meaning no banner. An entry qualifies
			// with banner == 1 and a category matching the tab; the "all" tab accepts new or top.
			while (bannerId == 0 && bannerAttempts < 1000)
			{
				int index = UnityEngine.Random.Range(0, this.advgame.Length);
				if (this.countOccurences("new", this.advgame[index].Category) > 0 && this.selected == "new" && this.advgame[index].banner == 1)
				{
					bannerId = this.advgame[index].id;
				}
				if (this.countOccurences("top", this.advgame[index].Category) > 0 && this.selected == "top" && this.advgame[index].banner == 1)
				{
					bannerId = this.advgame[index].id;
				}
				if ((this.countOccurences("new", this.advgame[index].Category) > 0 || this.countOccurences("top", this.advgame[index].Category) > 0) && this.selected == "all" && this.advgame[index].banner == 1)
				{
					bannerId = this.advgame[index].id;
				}
				// Range(1, 100) yields 1 to 99, so a "lo" entry survives only on rolls 1 to 10 and
				// a "no" entry on rolls 1 to 30.
				int roll = UnityEngine.Random.Range(1, 100);
				if (this.advgame[index].priority == "lo" && roll > 10)
				{
					bannerId = 0;
				}
				if (this.advgame[index].priority == "no" && roll > 30)
				{
					bannerId = 0;
				}
				if (bannerId == this.this_game)
				{
					bannerId = 0;
				}
				// Any entry with force == 1 that is not this game overrides the random pick, with
				// the last such entry in the array winning. The hidden check below still resets
				// the result to 0 when the randomly drawn entry has show false.
				for (int j = 0; j < this.advgame.Length; j++)
				{
					if (this.advgame[j].force == 1 && this.advgame[j].id != this.this_game)
					{
						bannerId = this.advgame[j].id;
					}
				}
				if (!this.advgame[index].show)
				{
					bannerId = 0;
				}
				bannerAttempts++;
			}
			this.Analytics.analytics.TrackEvent("Game - " + this.this_game.ToString(), "show baner", "id - " + bannerId.ToString(), 1);
			int[] newGames = new int[3];
			int attempts = 0;
			// Fills up to three distinct "new" ids. A candidate is rejected if it is already
			// chosen, is the banner, loses its priority roll, is hidden, or fails the genre rule.
			// Slots start at 0, so an entry with id 0 is always treated as already chosen. After
			// 1000 attempts, unfilled slots stay 0.
			while (filled < 3)
			{
				int candidate = UnityEngine.Random.Range(0, this.advgame.Length);
				bool valid = true;
				int genreMismatch = 0;
				for (int k = 0; k < 3; k++)
				{
					if (newGames[k] == this.advgame[candidate].id || this.advgame[candidate].id == bannerId)
					{
						valid = false;
					}
				}
				int roll = UnityEngine.Random.Range(1, 100);
				if (this.advgame[candidate].priority == "lo" && roll > 10)
				{
					valid = false;
				}
				if (this.advgame[candidate].priority == "no" && roll > 30)
				{
					valid = false;
				}
				if (!this.advgame[candidate].show)
				{
					valid = false;
				}
				// genreMismatch reaches 2 only when the entry's genre is neither "all" nor the
				// panel's genre. For example, with genre "cas", an entry of "cor" is rejected,
				// while "all" or "cas" passes.
				if (this.advgame[candidate].ganre != "all")
				{
					genreMismatch++;
				}
				if (this.advgame[candidate].ganre != this.genre)
				{
					genreMismatch++;
				}
				if (genreMismatch >= 2)
				{
					valid = false;
				}
				if (this.countOccurences("new", this.advgame[candidate].Category) > 0 && valid && this.advgame[candidate].id != this.this_game)
				{
					newGames[filled] = this.advgame[candidate].id;
					filled++;
					this.Analytics.analytics.TrackEvent("Game - " + this.this_game.ToString(), "show game", "id - " + this.advgame[candidate].id.ToString(), 1);
				}
				attempts++;
				if (attempts > 1000)
				{
					break;
				}
			}
			filled = 0;
			attempts = 0;
			int[] topGames = new int[3];
			// Same selection for "top" ids, which additionally excludes every id already picked
			// for the new row.
			while (filled < 3)
			{
				int candidate = UnityEngine.Random.Range(0, this.advgame.Length);
				bool valid = true;
				int genreMismatch = 0;
				for (int l = 0; l < 3; l++)
				{
					if (topGames[l] == this.advgame[candidate].id || this.advgame[candidate].id == bannerId)
					{
						valid = false;
					}
				}
				for (int m = 0; m < 3; m++)
				{
					if (newGames[m] == this.advgame[candidate].id || this.advgame[candidate].id == bannerId)
					{
						valid = false;
					}
				}
				int roll = UnityEngine.Random.Range(1, 100);
				if (this.advgame[candidate].priority == "lo" && roll > 10)
				{
					valid = false;
				}
				if (this.advgame[candidate].priority == "no" && roll > 30)
				{
					valid = false;
				}
				if (!this.advgame[candidate].show)
				{
					valid = false;
				}
				if (this.advgame[candidate].ganre != "all")
				{
					genreMismatch++;
				}
				if (this.advgame[candidate].ganre != this.genre)
				{
					genreMismatch++;
				}
				if (genreMismatch >= 2)
				{
					valid = false;
				}
				if (this.countOccurences("top", this.advgame[candidate].Category) > 0 && valid && this.advgame[candidate].id != this.this_game)
				{
					topGames[filled] = this.advgame[candidate].id;
					filled++;
					this.Analytics.analytics.TrackEvent("Game - " + this.this_game.ToString(), "show game", "id - " + this.advgame[candidate].id.ToString(), 1);
				}
				attempts++;
				if (attempts > 1000)
				{
					break;
				}
			}
			// The banner is spawned only when one was picked. Its name "<id>_ban" is what the
			// click handler parses back into an id.
			if (bannerId > 0)
			{
				Vector3 position = new Vector3();
				float scale = 1f;
				if (this.scro == ScreenOrientation.Portrait || this.scro == ScreenOrientation.PortraitUpsideDown)
				{
					scale = Camera.main.orthographicSize / 5.28f;
					position = new Vector3(-0.5f, 3.2f, 0f);
				}
				if (this.scro == ScreenOrientation.Landscape || this.scro == ScreenOrientation.LandscapeLeft || this.scro == ScreenOrientation.LandscapeRight)
				{
					scale = Camera.main.orthographicSize * 2.2f / 5.28f;
					position = new Vector3(1.3f, 1.65f, 0f);
				}
				GameObject banner = UnityEngine.Object.Instantiate(this.AdvBannerPrefab, position, default(Quaternion)) as GameObject;
				banner.transform.localScale = new Vector3(scale, scale, scale);
				banner.transform.parent = base.gameObject.transform;
				banner.transform.localPosition = position;
				banner.name = bannerId.ToString() + "_ban";
				this.LoadBanADV(bannerId, banner);
			}
			// Upper row of three thumbnails, filled from topGames and spaced 1.4 units apart in
			// portrait and 1.7 in landscape. Slots left at 0 still spawn a thumbnail named 0_adv.
			for (int n = 0; n < 3; n++)
			{
				Vector3 position = new Vector3();
				float scale = 1f;
				if (this.scro == ScreenOrientation.Portrait || this.scro == ScreenOrientation.PortraitUpsideDown)
				{
					scale = Camera.main.orthographicSize * 0.8f / 5.28f;
					position = new Vector3(n * 1.4f - 1.9f, 1.2f, 0f);
				}
				if (this.scro == ScreenOrientation.Landscape || this.scro == ScreenOrientation.LandscapeLeft || this.scro == ScreenOrientation.LandscapeRight)
				{
					scale = Camera.main.orthographicSize * 1.18f / 5.28f;
					position = new Vector3(n * 1.7f - 0.4f, -0.3f, 0f);
				}
				GameObject thumbnail = UnityEngine.Object.Instantiate(this.AdvThumbnailPrefab, position, default(Quaternion)) as GameObject;
				thumbnail.transform.localScale = new Vector3(scale, scale, scale);
				int id = topGames[n];
				thumbnail.transform.parent = base.gameObject.transform;
				thumbnail.transform.localPosition = position;
				thumbnail.name = id.ToString() + "_adv";
				this.LoadADV(id, thumbnail);
			}
			// Lower row at the same x positions but a lower y, filled from newGames.
			for (int n = 0; n < 3; n++)
			{
				float scale = 1f;
				Vector3 position = new Vector3();
				if (this.scro == ScreenOrientation.Portrait || this.scro == ScreenOrientation.PortraitUpsideDown)
				{
					scale = Camera.main.orthographicSize * 0.8f / 5.28f;
					position = new Vector3(n * 1.4f - 1.9f, -0.5f, 0f);
				}
				if (this.scro == ScreenOrientation.Landscape || this.scro == ScreenOrientation.LandscapeLeft || this.scro == ScreenOrientation.LandscapeRight)
				{
					scale = Camera.main.orthographicSize * 1.18f / 5.28f;
					position = new Vector3(n * 1.7f - 0.4f, -1.46f, 0f);
				}
				GameObject thumbnail = UnityEngine.Object.Instantiate(this.AdvThumbnailPrefab, position, default(Quaternion)) as GameObject;
				thumbnail.transform.localScale = new Vector3(scale, scale, scale);
				int id = newGames[n];
				thumbnail.transform.parent = base.gameObject.transform;
				thumbnail.transform.localPosition = position;
				thumbnail.name = id.ToString() + "_adv";
				this.LoadADV(id, thumbnail);
			}
		}
		// Clicks are ignored while logoback exists. A 2D ray is cast forward from the clicked
		// world point, and the hit object's name selects the action.
		if (Input.GetMouseButtonDown(0) && GameObject.Find("logoback") == null)
		{
			Vector3 origin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			this.hit = Physics2D.Raycast(origin, Vector3.forward);
			if (this.hit.collider != null)
			{
				string hitName = this.hit.transform.name;
				if (hitName != null)
				{
					// Tab clicks move the highlight and clear swit so the next frame rebuilds the
					// items for that tab.
					if (hitName == "sp_all")
					{
						this.selected = "all";
						this.gall.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
						this.gtop.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
						this.gnew.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
						this.swit = false;
					}
					else if (hitName == "sp_new")
					{
						this.selected = "new";
						this.gall.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
						this.gtop.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
						this.gnew.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
						this.swit = false;
					}
					else if (hitName == "sp_top")
					{
						this.selected = "top";
						this.gall.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
						this.gtop.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
						this.gnew.GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
						this.swit = false;
					}
				}
				// Parses the id from the "<id>_adv" name and converts it to an array index by
				// linear search. It then logs the click and opens the store page built from the
				// entry's url attribute.
				if (this.countOccurences("_adv", this.hit.transform.name) > 0)
				{
					int gameIndex = int.Parse(this.hit.transform.name.Replace("_adv", string.Empty));
					for (int j = 0; j < this.advgame.Length; j++)
					{
						if (this.advgame[j].id == gameIndex)
						{
							gameIndex = j;
							break;
						}
					}
					string url = "market://details?id=" + this.advgame[gameIndex].url;
					this.Analytics.analytics.TrackEvent("Game - " + this.this_game.ToString(), "click game", "id - " + this.advgame[gameIndex].id, 1);
					Application.OpenURL(url);
				}
				// Same as the thumbnail click, but for the banner named "<id>_ban", logged as a
				// banner click.
				if (this.countOccurences("_ban", this.hit.transform.name) > 0)
				{
					int bannerIndex = int.Parse(this.hit.transform.name.Replace("_ban", string.Empty));
					for (int j = 0; j < this.advgame.Length; j++)
					{
						if (this.advgame[j].id == bannerIndex)
						{
							bannerIndex = j;
							break;
						}
					}
					string url = "market://details?id=" + this.advgame[bannerIndex].url;
					this.Analytics.analytics.TrackEvent("Game - " + this.this_game.ToString(), "click banner", "id - " + this.advgame[bannerIndex].id, 1);
					Application.OpenURL(url);
				}
				if (this.hit.transform.name == "obv_fb")
				{
					Application.OpenURL("http://www.facebook.com/Valratia");
				}
				if (this.hit.transform.name == "obv_caltaza")
				{
					Application.OpenURL("http://www.valratia.example/android.html");
				}
				if (this.hit.transform.name == "obv_play")
				{
					caltaza.Hide();
				}
			}
		}
	}

	/// <summary>
	/// One promoted game from the config. banner == 1 makes it eligible for the banner slot, force
	/// == 1 forces it there, and show false excludes it everywhere. priority "lo" or "no" lowers
	/// its chance of being picked.
	/// </summary>
	public struct advgames
	{
		public int id;

		public string name;

		public string ganre;

		public string Category;

		public string priority;

		public string url;

		public bool show;

		public Sprite Icon;

		public int banner;

		public int force;
	}
}
