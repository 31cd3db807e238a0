// The scene, built in code: no Unity scene or prefab ships with the game's scripts. Only the objects the scripts look up, with
// the components they get and the inspector values and prefab references they read; each prefab with just the children the
// code indexes, in that order. Objects made first wake first (tileDatabase before mainInterface, EventDB before Calendar).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scene
{
	public const string Level = "Manor";
	public const int TileSize = 50;

	// ---- helpers ----

	static GameObject Obj(string name, Transform parent = null, string tag = null)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		if (tag != null) g.tag = tag;
		return g;
	}

	static GameObject Obj(string name, Transform parent, float x, float y)
	{
		GameObject g = Obj(name, parent);
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>A text label, with ChangeLabel when the code changes it.</summary>
	static GameObject Label(Transform parent, string name, string text, bool change = true)
	{
		GameObject g = Obj(name, parent);
		g.AddComponent<UILabel>().text = text;
		if (change) g.AddComponent<ChangeLabel>();
		return g;
	}

	/// <summary>An NGUI button: a sprite, UIButton, the script, and a child label.</summary>
	static T Button<T>(Transform parent, string name, string text = null) where T : Component
	{
		GameObject g = Obj(name, parent);
		g.AddComponent<UISprite>();
		g.AddComponent<BoxCollider>();
		g.AddComponent<UIButton>();
		T script = g.AddComponent<T>();
		Label(g.transform, "Label", text ?? name, false);
		return script;
	}

	/// <summary>A popup prefab: a root with a title label.</summary>
	static GameObject Popup(string name, string title)
	{
		GameObject g = Obj(name);
		Label(g.transform, "Title", title, false);
		return g;
	}

	static Transform Prefab(Func<GameObject> build)
	{
		return Host.Prefab(build).transform;
	}

	static Material Mat(string texture)
	{
		return new Material(Shader.Find("Diffuse")) { mainTexture = new Texture2D { name = texture } };
	}

	// ---- prefabs (assets: made once, outside the scene) ----

	static Dictionary<string, Transform> prefabs;

	static Transform P(string name) { return prefabs[name]; }

	static void MakePrefabs()
	{
		prefabs = new Dictionary<string, Transform>();

		// Tiles: a collider, four room slots above it, the walking nodes under one parent, five trash nodes.
		foreach (string tileName in new[] { "StraightTile", "CircularTile", "OutdoorTile" })
		{
			Transform t = Prefab(() => Tile(tileName, true));
			prefabs[tileName] = t;
			Resources.Register("Game Objects/Tiles/" + tileName, t.gameObject);
			Resources.Register("Game Objects/Tiles/Preview/" + tileName, Host.Prefab(() => Tile(tileName, false)));
		}
		prefabs["Grass"] = Prefab(() => Tile("Grass", false));
		Resources.Register("Game Objects/Tiles/Grass", P("Grass").gameObject);
		Resources.Register("Game Objects/Tiles/Boundary", Host.Prefab(() => Tile("Boundary", false)));
		Resources.Register("Game Objects/Tiles/Preview/GrassTile", Host.Prefab(() => Tile("GrassTile", false)));
		Resources.Register("Game Objects/Tiles/HighlightTileGreen", Host.Prefab(() => Highlight("HighlightTileGreen")));
		Resources.Register("Game Objects/Tiles/HighlightTileRed", Host.Prefab(() => Highlight("HighlightTileRed")));

		// The HUD (tagged MainNGUI: the manager screen's clearing keeps them)
		prefabs["sunDial"] = Prefab(() => { GameObject g = Obj("SunDial", null, "MainNGUI"); g.AddComponent<UISprite>().spriteName = "sundial"; return g; });
		prefabs["nextEventBar"] = Prefab(() => { GameObject g = Obj("NextEventBar", null, "MainNGUI"); Label(g.transform, "EventText", ""); return g; });
		prefabs["roomsAvailibleBar"] = Prefab(() =>
		{
			GameObject g = Obj("RoomsBar", null, "MainNGUI");
			Label(g.transform, "RoomsRented", "0");
			Label(g.transform, "RoomsLeft", "0");
			return g;
		});
		prefabs["salaryMain"] = Prefab(() =>
		{
			GameObject g = Obj("MoneyBar", null, "MainNGUI");
			Label(g.transform, "Checking", "0");
			Label(g.transform, "CreditLeft", "0");
			return g;
		});
		prefabs["CalendarNGUI"] = Prefab(CalendarNGUI);
		prefabs["BuildingNGUI"] = Prefab(() => Corner("BuildCorner", gameState.gameTiles, 10));
		prefabs["ManagerNGUI"] = Prefab(() => Corner("ManagerCorner", gameState.gameManager, 0));
		prefabs["PauseNGUI"] = Prefab(() => Corner("PauseCorner", gameState.gameTime, 0));

		// Main menu popups
		prefabs["newGameWarning"] = Prefab(() =>
		{
			GameObject g = Popup("NewGameWarning", "Starting a new game loses the saved one. Go on?");
			Button<MainExit>(g.transform, "Yes").isYes = true;
			Button<MainExit>(g.transform, "No");
			return g;
		});
		prefabs["creditPopup"] = Prefab(() =>
		{
			GameObject g = Popup("Credits", "Manor: a student landlord game");
			Button<MainExit>(g.transform, "Close");
			return g;
		});
		prefabs["newGameSettings"] = Prefab(NewGameSettings);
		prefabs["trashPrefab"] = Prefab(() =>
		{
			GameObject g = Obj("Trash", null, "Trash");
			g.AddComponent<Renderer>().sharedMaterial = Mat("trash");
			return g;
		});
		prefabs["savingScreen"] = Prefab(() => Popup("Saving", "Saving..."));
		prefabs["settingsPopup"] = Prefab(Settings);
		prefabs["calendarPopup"] = Prefab(() =>
		{
			GameObject g = Obj("CalendarIcon");
			g.AddComponent<UISprite>();
			g.AddComponent<ChangeSprite>();
			return g;
		});
	}

	static GameObject Tile(string name, bool rooms)
	{
		GameObject t = Obj(name, null, "tile");
		BoxCollider c = t.AddComponent<BoxCollider>();
		c.size = new Vector3(TileSize, 1, TileSize);
		if (!rooms) return t;
		float q = TileSize / 4f;
		float[,] slot = { { -q, q }, { q, q }, { -q, -q }, { q, -q } };
		for (int i = 0; i < 4; i++)
		{
			GameObject s = Obj("Room Slot " + (i + 1), t.transform, "roomSlot" + (i + 1));
			s.transform.localPosition = new Vector3(slot[i, 0], 1, slot[i, 1]);
			s.AddComponent<BoxCollider>().size = new Vector3(TileSize / 2f, 1, TileSize / 2f);
			s.AddComponent<Renderer>().sharedMaterial = Mat("DefaultTile");
		}
		GameObject nodes = Obj("Nodes", t.transform);
		var at = new Dictionary<string, Vector3>
		{
			{ "CE", new Vector3(0, 0, 0) },
			{ "N0", new Vector3(0, 0, 24) }, { "N1", new Vector3(0, 0, 12) }, { "N2", new Vector3(-6, 0, 18) },
			{ "E0", new Vector3(24, 0, 0) }, { "E1", new Vector3(12, 0, 0) }, { "E2", new Vector3(18, 0, 6) }, { "E3", new Vector3(18, 0, -6) },
			{ "S0", new Vector3(0, 0, -24) }, { "S1", new Vector3(0, 0, -12) }, { "S2", new Vector3(6, 0, -18) },
			{ "W0", new Vector3(-24, 0, 0) }, { "W1", new Vector3(-12, 0, 0) }, { "W2", new Vector3(-18, 0, 6) }, { "W3", new Vector3(-18, 0, -6) },
		};
		foreach (var n in at)
		{
			GameObject g = Obj(n.Key, nodes.transform, "node");
			g.transform.localPosition = n.Value;
			g.AddComponent<node>();
		}
		for (int i = 1; i <= 5; i++)
		{
			GameObject g = Obj("Trash" + i, t.transform);
			g.transform.localPosition = new Vector3(-20 + 8 * i, 0.5f, (i % 2 == 0 ? 1 : -1) * 8);
		}
		return t;
	}

	static GameObject Highlight(string name)
	{
		GameObject g = Obj(name);
		g.AddComponent<BoxCollider>().size = new Vector3(TileSize, 1, TileSize);
		g.AddComponent<Renderer>().sharedMaterial = Mat(name);
		return g;
	}

	static GameObject Corner(string name, gameState state, int layer)
	{
		GameObject g = Obj(name, null, "MainNGUI");
		g.layer = layer;
		Button<MainCornerNGUI>(g.transform, "Corner", name).state = state;
		return g;
	}

	static GameObject CalendarNGUI()
	{
		GameObject cal = Obj("Calendar", null, "MainNGUI");
		TweenPosition tween = cal.AddComponent<TweenPosition>();
		tween.to = new Vector3(-500, -300, 0);
		tween.duration = 0.5f;
		CalendarSlide slide = Button<CalendarSlide>(cal.transform, "CalendarButton", "Calendar");
		GameObject date = Obj("Date", slide.transform);
		date.AddComponent<UILabel>();
		slide.label = date.AddComponent<CalendarDisplay>();

		GameObject highlight = Obj("Sprite(highlight)", cal.transform);
		highlight.AddComponent<UISprite>().spriteName = "highlight";
		highlight.SetActive(false);
		// The sheet's labels in the hierarchy order calendarInterface.SetCal maps: the month name, then the day cells row by row.
		GameObject sheet = Obj("Sheet", cal.transform);
		int[] order = { 0, 1, 2, 3, 4, 5, 6, 38, 39, 41, 42, 37, 40, 36 };
		var cells = new List<int>(order);
		for (int i = 7; i <= 35; i++) cells.Add(i);
		foreach (int cell in cells)
		{
			if (cell == 0) { Label(sheet.transform, "Month", "", true).transform.localPosition = new Vector3(0, 200, 0); continue; }
			int row = (cell - 1) / 7, col = (cell - 1) % 7;
			Label(sheet.transform, "Day" + (row + 1) + "-" + (col + 1), "").transform.localPosition = new Vector3(-180 + col * 60, 140 - row * 50, 0);
		}
		Button<CalendarButtons>(cal.transform, "PreviousMonth", "<");
		Button<CalendarButtons>(cal.transform, "NextMonth", ">").IncrementButton = true;
		return cal;
	}

	static GameObject Settings()
	{
		GameObject g = Popup("Settings", "Paused");
		GameObject sound = Obj("Sound", g.transform);
		ToggleSound on = CheckButton<ToggleSound>(sound.transform, "SoundOn");
		on.isOnButton = true;
		ToggleSound off = CheckButton<ToggleSound>(sound.transform, "SoundOff");
		on.other = off;
		off.other = on;
		GameObject speed = Obj("Speed", g.transform);
		Label(speed.transform, "SpeedName", "");
		Button<SpeedAdjustment>(speed.transform, "Slower", "-");
		Button<SpeedAdjustment>(speed.transform, "Faster", "+").isIncreaseSpeed = true;
		Obj("Version", g.transform).AddComponent<VersionNum>();
		Button<PauseButton>(g.transform, "Resume");
		PauseButton back = Button<PauseButton>(g.transform, "Back to Menu");
		back.backToMenu = true;
		back.doSaveGame = true;
		return g;
	}

	/// <summary>A checkbox button: NGUI's UICheckbox first, so that it flips before the script's own click.</summary>
	static T CheckButton<T>(Transform parent, string name) where T : Component
	{
		GameObject g = Obj(name, parent);
		g.AddComponent<UISprite>();
		g.AddComponent<BoxCollider>();
		g.AddComponent<UICheckbox>();
		T script = g.AddComponent<T>();
		Label(g.transform, "Label", name, false);
		return script;
	}

	static GameObject NewGameSettings()
	{
		GameObject g = Popup("NewGameSettings", "New game");
		foreach (gameDifficulty d in Enum.GetValues(typeof(gameDifficulty)))
		{
			DifficultySettings ds = Button<DifficultySettings>(g.transform, d.ToString());
			ds.diff = d;
			ds.highlight = Obj("Highlight", ds.transform);
			ds.highlight.AddComponent<UISprite>();
		}
		ToggleHelp help = Button<ToggleHelp>(g.transform, "Help");
		help.activateHelp = true;
		ToggleHelp tutorial = Button<ToggleHelp>(g.transform, "Tutorial");
		tutorial.activateHelp = true;
		tutorial.isHelp = false;
		ToggleHelp neither = Button<ToggleHelp>(g.transform, "Neither");
		neither.isHelp = false;
		help.other = new[] { tutorial, neither };
		tutorial.other = new[] { help, neither };
		neither.other = new[] { help, tutorial };
		Button<PlayGame>(g.transform, "Play");
		return g;
	}

	// ---- the level ----

	public static void Build()
	{
		if (prefabs == null) MakePrefabs();

		// The house: tiles first, so that tileDatabase wakes before mainInterface.
		GameObject placement = Obj("tilePlacement", null, "tilePlacement");
		placement.AddComponent<tileDatabase>();
		PlaceTile("StraightTile", 0, 0);
		PlaceTile("CircularTile", 1, 0);
		for (int x = -1; x <= 2; x++)
			for (int z = -1; z <= 1; z++)
				if (z != 0 || x < 0 || x > 1) PlaceTile("Grass", x, z);

		Obj("XMLReader").AddComponent<XMLReader>().fileName = "XML/TenantInfo";

		GameObject ui = Obj("UI Root", null, "Panel");
		ui.AddComponent<ClearNGUI>();
		ui.AddComponent<Scaling>();

		GameObject menu = Obj("Main Menu");
		menu.SetActive(false);
		menu.AddComponent<CanvasGroup>();
		MenuButton<MainButtonNew>(menu, "New Game").DoWorkHook(b => b.DoWork());
		MainButtonNew cont = MenuButton<MainButtonNew>(menu, "Continue");
		cont.isNew = false;
		cont.DoWorkHook(b => b.DoWork());
		MenuButton<CreditsNew>(menu, "Credits").DoWorkHook(b => b.DoWork());
		MenuButton<QuitNew>(menu, "Quit").DoWorkHook(b => b.DoWork());

		BuildMainInterface(menu);
	}

	static void PlaceTile(string prefab, int x, int z)
	{
		UnityEngine.Object.Instantiate(P(prefab), new Vector3(x * TileSize, 0, z * TileSize), Quaternion.identity);
	}

	static T MenuButton<T>(GameObject menu, string name) where T : Component
	{
		GameObject g = Obj(name, menu.transform);
		g.AddComponent<UnityEngine.UI.Image>();
		g.AddComponent<UnityEngine.UI.Button>();
		T script = g.AddComponent<T>();
		Obj("Text", g.transform).AddComponent<UnityEngine.UI.Text>().text = name;
		return script;
	}

	static void DoWorkHook<T>(this T script, Action<T> work) where T : Component
	{
		script.GetComponent<UnityEngine.UI.Button>().onClick.Add(() => work(script));
	}

	static void BuildMainInterface(GameObject menu)
	{
		GameObject root = Obj("MainInterface", null, "MainInterface");
		root.transform.localPosition = new Vector3(TileSize / 2f, 400, 0);
		Obj("Follow", root.transform);

		GameObject camObj = Obj("Main Camera", root.transform, "MainCamera");
		camObj.transform.localRotation = Quaternion.Euler(90, 0, 0);
		camObj.AddComponent<Camera>();
		camObj.AddComponent<AudioSource>();
		mainInterface main = camObj.AddComponent<mainInterface>();
		camObj.AddComponent<cameraSliding>();
		AudioManager audio = camObj.AddComponent<AudioManager>();
		audio.clips = new AudioClip[13];
		for (int i = 0; i < audio.clips.Length; i++) audio.clips[i] = new AudioClip { name = "clip" + i };
		HelpPopupDatabase help = camObj.AddComponent<HelpPopupDatabase>();
		help.helpList = new List<HelpPopups>();
		Tutorial tutorial = camObj.AddComponent<Tutorial>();
		tutorial.tutorialPopups = new List<GameObject>();
		camObj.AddComponent<SaveAndLoadManager>();

		Transform cam = camObj.transform;
		GameObject manager = Obj("Manager Interface", cam);
		manager.AddComponent<managerInterface>();
		manager.AddComponent<roster>();
		manager.AddComponent<CreateSpark>();
		manager.AddComponent<AudioSource>();

		GameObject events = Obj("Event Interface", cam);
		events.AddComponent<EventInterface>();
		events.AddComponent<EventDB>();

		GameObject calendar = Obj("Calendar Interface", cam);
		calendar.AddComponent<Calendar>().secondsPerDay = 6;
		calendar.AddComponent<calendarInterface>().calendarPopup = P("calendarPopup").gameObject;

		buildingInterface building = Obj("Building Interface", cam).AddComponent<buildingInterface>();
		building.tileSize = TileSize;
		TrashManager trash = Obj("Trash Manager", cam).AddComponent<TrashManager>();
		trash.trashPrefab = P("trashPrefab").gameObject;
		trash.trashSound = new AudioClip { name = "trash" };
		Obj("Node Interface", cam).AddComponent<nodeInterface>();
		Obj("View Interface", cam).AddComponent<viewInterface>();

		main.mainMenuNGUI = menu;
		main.sunDial = P("sunDial");
		main.nextEventBar = P("nextEventBar");
		main.roomsAvailibleBar = P("roomsAvailibleBar");
		main.salaryMain = P("salaryMain");
		main.CalendarNGUI = P("CalendarNGUI");
		main.BuildingNGUI = P("BuildingNGUI");
		main.ManagerNGUI = P("ManagerNGUI");
		main.PauseNGUI = P("PauseNGUI");
		main.newGameWarning = P("newGameWarning");
		main.creditPopup = P("creditPopup");
		main.newGameSettings = P("newGameSettings");
		main.savingScreen = P("savingScreen");
		main.settingsPopup = P("settingsPopup");
	}
}
