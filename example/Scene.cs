// The scene, built in code: no Unity scene or prefab ships with the game's scripts. Only the objects the scripts look up, with
// the components they get and the inspector values and prefab references they read; each prefab with just the children the
// code indexes, in that order. Objects made first wake first (tileDatabase before mainInterface, EventDB before Calendar).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each call to Build makes a new copy of the level from the same prefabs. The prefabs are made on
/// the first call and stay in the static dictionary for every later call.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The level name that Player passes to Host.LoadLevel, together with Build as the method that
	/// fills the level.
	/// </summary>
	public const string Level = "Manor";
	/// <summary>
	/// World units per tile side. PlaceTile turns grid cell (x, z) into the world point (x*50, 0,
	/// z*50). Tile derives its room quarters and colliders from this value, and
	/// buildingInterface.tileSize receives the same number, so the build code and the tiles measure
	/// the same grid.
	/// </summary>
	public const int TileSize = 50;

	// ---- helpers ----

	static GameObject Obj(string name, Transform parent = null, string tag = null)
	{
		// Every object made here starts with no parent and no tag.
		var g = new GameObject(name);
		// The parent is set only when one is given, so popups and prefab roots stay at the top of
		// the hierarchy.
		if (parent != null) g.transform.parent = parent;
		// The tag is assigned only when it is not null, so untagged objects keep the default tag.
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
		// The label is a child named after its role, such as "Rent" or "Title", and the code that
		// fills it looks it up by that name.
		GameObject g = Obj(name, parent);
		g.AddComponent<UILabel>().text = text;
		// Labels that are never rewritten, such as titles and button captions, pass false here and
		// get no ChangeLabel.
		if (change) g.AddComponent<ChangeLabel>();
		return g;
	}

	/// <summary>An NGUI button: a sprite, UIButton, the script, and a child label.</summary>
	static T Button<T>(Transform parent, string name, string text = null) where T : Component
	{
		// Components go on in this order: sprite, collider, UIButton, then the script. The script
		// is returned so the caller can set its inspector fields.
		GameObject g = Obj(name, parent);
		g.AddComponent<UISprite>();
		g.AddComponent<BoxCollider>();
		g.AddComponent<UIButton>();
		T script = g.AddComponent<T>();
		// The caption falls back to the object's name. For example, Button<MainExit>(g, "Yes")
		// shows "Yes".
		Label(g.transform, "Label", text ?? name, false);
		return script;
	}

	/// <summary>A popup prefab: a root with a title label.</summary>
	static GameObject Popup(string name, string title)
	{
		// The popup root has no tag and no parent. Its Title label is static text with no
		// ChangeLabel.
		GameObject g = Obj(name);
		Label(g.transform, "Title", title, false);
		return g;
	}

	/// <summary>
	/// The game's fields hold prefabs as Transforms, so the GameObject that Host.Prefab returns is
	/// unwrapped to its transform here.
	/// </summary>
	static Transform Prefab(Func<GameObject> build)
	{
		return Host.Prefab(build).transform;
	}

	static Material Mat(string texture)
	{
		// The texture's name is the only thing that tells the materials apart. Tiles, trash and
		// tenants each get their own name.
		return new Material(Shader.Find("Diffuse")) { mainTexture = new Texture2D { name = texture } };
	}

	// ---- prefabs (assets: made once, outside the scene) ----

	static Dictionary<string, Transform> prefabs;

	/// <summary>
	/// This is a plain dictionary lookup, so a key that was not added yet throws
	/// KeyNotFoundException. That is why MakePrefabs adds each entry before the builders that look
	/// it up: utilPop before utilityFooter, calculator before the bills and finTab, partyPayment
	/// before the event popups, and evictConfirm before RosterFooter.
	/// </summary>
	static Transform P(string name) { return prefabs[name]; }

	/// <summary>
	/// Build calls this only while prefabs is still null, so it runs once no matter how many Player
	/// objects load the level.
	/// </summary>
	static void MakePrefabs()
	{
		prefabs = new Dictionary<string, Transform>();

		// Tiles: a collider, four room slots above it, the walking nodes under one parent, five trash nodes.
		foreach (string tileName in new[] { "StraightTile", "CircularTile", "OutdoorTile" })
		{
			// This is the full tile, with room slots, nodes and trash points. It is stored for
			// PlaceTile and registered under its Tiles resource path.
			Transform t = Prefab(() => Tile(tileName, true));
			prefabs[tileName] = t;
			Resources.Register("Game Objects/Tiles/" + tileName, t.gameObject);
			// The preview copy has only the collider and material (rooms false). It is registered
			// by path only and has no entry in the dictionary.
			Resources.Register("Game Objects/Tiles/Preview/" + tileName, Host.Prefab(() => Tile(tileName, false)));
		}
		// Grass is the one tile without rooms that goes in the dictionary, because Build places it
		// with PlaceTile. The boundary, the preview grass and the highlights are only registered
		// by path.
		prefabs["Grass"] = Prefab(() => Tile("Grass", false));
		Resources.Register("Game Objects/Tiles/Grass", P("Grass").gameObject);
		Resources.Register("Game Objects/Tiles/Boundary", Host.Prefab(() => Tile("Boundary", false)));
		Resources.Register("Game Objects/Tiles/Preview/GrassTile", Host.Prefab(() => Tile("GrassTile", false)));
		Resources.Register("Game Objects/Tiles/HighlightTileGreen", Host.Prefab(() => Highlight("HighlightTileGreen")));
		Resources.Register("Game Objects/Tiles/HighlightTileRed", Host.Prefab(() => Highlight("HighlightTileRed")));

		// The HUD (tagged MainNGUI: the manager screen's clearing keeps them)
		prefabs["sunDial"] = Prefab(() => { GameObject g = Obj("SunDial", null, "MainNGUI"); g.AddComponent<UISprite>().spriteName = "sundial"; return g; });
		// EventText starts empty and keeps its ChangeLabel, so the bar's text can be replaced at
		// run time.
		prefabs["nextEventBar"] = Prefab(() => { GameObject g = Obj("NextEventBar", null, "MainNGUI"); Label(g.transform, "EventText", ""); return g; });
		// Both counters start at "0" until the game writes its own values.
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
		// Each builder that is passed as a method group, such as CalendarNGUI here, lives further
		// down in this class.
		prefabs["CalendarNGUI"] = Prefab(CalendarNGUI);
		// Each corner gets its own gameState on its MainCornerNGUI. Only the build corner is put
		// on layer 10; the manager and pause corners stay on layer 0.
		prefabs["BuildingNGUI"] = Prefab(() => Corner("BuildCorner", gameState.gameTiles, 10));
		prefabs["ManagerNGUI"] = Prefab(() => Corner("ManagerCorner", gameState.gameManager, 0));
		prefabs["PauseNGUI"] = Prefab(() => Corner("PauseCorner", gameState.gameTime, 0));

		// Main menu popups
		prefabs["newGameWarning"] = Prefab(() =>
		{
			GameObject g = Popup("NewGameWarning", "Starting a new game loses the saved one. Go on?");
			// Only the Yes button sets isYes, so the two MainExit buttons are told apart by that
			// flag alone.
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
		// Both the object and its prefab are tagged "Trash", and it carries a Renderer, so
		// Player.Screen lists each copy with its screen position.
		prefabs["trashPrefab"] = Prefab(() =>
		{
			GameObject g = Obj("Trash", null, "Trash");
			g.AddComponent<Renderer>().sharedMaterial = Mat("trash");
			return g;
		});
		prefabs["partyPayment"] = Prefab(PartyPayment);
		// The party and social popups share EventPopup and differ only in the root name and the
		// noun used in their texts.
		prefabs["partyPopup"] = Prefab(() => EventPopup("PartyPopup", "party"));
		prefabs["socialPopup"] = Prefab(() => EventPopup("SocialPopup", "social event"));
		foreach (string n in PartyNames.Concat(SocialNames))
			prefabs[n] = Prefab(() => { GameObject g = Obj(n); g.AddComponent<PartyNGUI>(); Label(g.transform, "Title", n + " is on!", false); return g; });
		prefabs["tenant"] = Prefab(() =>
		{
			GameObject g = Obj("Tenant");
			g.AddComponent<Renderer>().sharedMaterial = Mat("tenant");
			g.AddComponent<SpriteController>();
			return g;
		});
		// This is the bare card for the manager's slider. "tenantCard" below wraps the same card
		// with a Close button for viewing one resident.
		prefabs["TenentPref"] = Prefab(() => TenantCard("TenantCard"));
		// Only the grid and the draggable panel are put here; any cards placed under it come from
		// elsewhere.
		prefabs["TenentSlider"] = Prefab(() => { GameObject g = Obj("TenantSlider"); g.AddComponent<UIGrid>(); g.AddComponent<UIDraggablePanel>(); return g; });
		prefabs["postPartyPopup"] = Prefab(PostPartyPopup);
		prefabs["fireCode"] = Prefab(() =>
		{
			GameObject g = Popup("FireCode", "Nobody can move in: the fire code allows no more residents.");
			Button<ExitButton>(g.transform, "OK");
			return g;
		});
		// The popup is named "SecurityDeposit", which is the one name that makes HelpPopup set
		// unpauseTime. It also gets the Deposit and Residents labels.
		prefabs["RecSec"] = Prefab(() => HelpPopup("SecurityDeposit", "Security deposits received", "Deposit", "Residents"));
		prefabs["overdraftPopup"] = Prefab(() =>
		{
			GameObject g = Popup("Overdraft", "Overdraft! A fee of $30 was charged.");
			Button<OverdraftExit>(g.transform, "OK");
			return g;
		});
		prefabs["creditOver"] = Prefab(() =>
		{
			GameObject g = Popup("CreditOver", "That is over your credit limit.");
			Button<OverdraftExit>(g.transform, "OK");
			return g;
		});
		prefabs["paymentPrompt"] = Prefab(PaymentPrompt);
		prefabs["buildingPopUp"] = Prefab(BuildMenu);
		// This popup gets only a title and no buttons.
		prefabs["remodelApproval"] = Prefab(() => Popup("RemodelApproval", "Remodel this room for 2/3 of the price?"));
		prefabs["remodelDeny"] = Prefab(() =>
		{
			GameObject g = Popup("RemodelDeny", "That room can't be remodeled into this one.");
			Button<ExitButton>(g.transform, "OK");
			return g;
		});
		prefabs["rentPopup"] = Prefab(() =>
		{
			GameObject g = Popup("Rent", "Rent collected");
			Label(g.transform, "Rent", "");
			Label(g.transform, "Tenants", "");
			Label(g.transform, "PayingTenants", "");
			Button<RentExit>(g.transform, "OK");
			return g;
		});
		// This must stay above utilityFooter, which links its PayBills button to P("utilPop").
		prefabs["utilPop"] = Prefab(UtilityBills);
		prefabs["calculator"] = Prefab(CalculatorPopup);
		// The last argument goes to every TransferButton and to the Later button, so the mortgage
		// and credit card bills share one layout and differ by that flag.
		prefabs["loanPop"] = Prefab(() => BillPopup("LoanBill", "Mortgage payment due", true));
		prefabs["credPop"] = Prefab(() => BillPopup("CreditBill", "Credit card payment due", false));
		// All five notices close through an OverdraftExit, the same button as the overdraft and
		// credit-limit popups.
		prefabs["missLoan"] = Prefab(() => Notice("MissedLoan", "You missed the mortgage twice. Miss it once more and you lose the house."));
		prefabs["latefee"] = Prefab(() => Notice("LateFee", "Late! A fee of $30 was added."));
		prefabs["credIncrease"] = Prefab(() => Notice("CreditUp", "Bills paid on time: your credit score and limit went up."));
		prefabs["credIncreaseOther"] = Prefab(() => Notice("CreditUpMax", "Bills paid on time: your credit score went up."));
		prefabs["credDecrease"] = Prefab(() => Notice("CreditDown", "Missed bills: your credit score and limit went down."));
		prefabs["MainManager"] = Prefab(MainManager);
		prefabs["utilityRooms"] = Prefab(() => Labels("UtilityRooms", "BathroomsNeeded", "KitchensNeeded", "Bathrooms", "Kitchens", "Laundries", "LaundriesNeeded", "Garages", "GaragesNeeded"));
		prefabs["happinessBarNGUI"] = Prefab(HappinessBar);
		prefabs["tenantsBar"] = Prefab(() => Labels("TenantsBar", "Male", "Female"));
		prefabs["occupiedBedsBar"] = Prefab(() => Obj("OccupiedBedsBar"));
		prefabs["socialBar"] = Prefab(() => Labels("SocialBar", "TwoStarFree", "ThreeStarFree", "OneStarFree", "SocialTotal"));
		// The label order here is the order of the children under UtilityTab, including DueDate4
		// placed between WaterState and WaterAmount.
		prefabs["utilityPrefabs"] = Prefab(() => Labels("UtilityTab", "DueDate1", "DueDate2", "DueDate3", "WasteState", "WasteAmount", "CableState",
			"CableAmount", "WaterState", "DueDate4", "WaterAmount", "GasAmount", "GasState"));
		prefabs["utilityFooter"] = Prefab(() =>
		{
			GameObject g = Obj("UtilityFooter");
			// The PayBills info button opens the utility bills popup made above.
			InfoButton<UtilityPop>(g.transform, "PayBills", P("utilPop"));
			return g;
		});
		prefabs["finTab"] = Prefab(FinanceTab);
		prefabs["finTabFooter"] = Prefab(() => Labels("FinanceFooter", "CreditScore"));
		string[] helps = { "CheckingHelp", "SavingsHelp", "CreditHelp", "LoanHelp", "TransferHelp" };
		foreach (string h in helps)
			prefabs[h] = Prefab(() => { GameObject g = Obj(h); InfoButton<InfoButton>(g.transform, "Info", Prefab(() => Info(h + "Info", h.Replace("Help", " explained")))); return g; });
		// Each name after the title becomes an empty label, in the order given here.
		prefabs["creditDetails"] = Prefab(() => Info("CreditDetails", "Credit card", "Balance", "Interest", "Limit", "MinimumPayment", "DueDate"));
		prefabs["loanDetails"] = Prefab(() => Info("LoanDetails", "House loan", "Balance", "Interest", "MinimumPayment", "DueDate", "Blank", "MonthsLeft"));
		foreach (string d in new[] { "creditDetails", "loanDetails" })
			prefabs[d + "Button"] = Prefab(() =>
			{
				// For d = "creditDetails" the root is named "creditDetailsButton", the same as the
				// key it is stored under.
				GameObject g = Obj(d.Replace("Details", "DetailsButton"));
				// The Details button opens the matching details popup and also gets a
				// TriggerSecondaryLabel.
				InfoButton<InfoButton>(g.transform, "Details", P(d)).gameObject.AddComponent<TriggerSecondaryLabel>();
				return g;
			});
		prefabs["evictConfirm"] = Prefab(() =>
		{
			GameObject g = Popup("EvictConfirm", "Evict them? Their deposits go back:");
			Label(g.transform, "Deposit", "");
			Button<EvictConfirm>(g.transform, "Confirm");
			Button<ExitButton>(g.transform, "Cancel");
			return g;
		});
		prefabs["RosterFooter"] = Prefab(RosterFooter);
		prefabs["spendingButton"] = Prefab(() =>
		{
			GameObject g = Labels("Spending", "House", "Events", "Utilities", "Other", "Total");
			// The OtherDetails popup is built inline as its own prefab. Its TriggerSecondaryLabel
			// makes this button the same kind as the credit and loan details buttons.
			InfoButton<InfoButton>(g.transform, "OtherDetails", Prefab(() => Info("OtherSpending", "Other spending", "Mortgage", "CreditMinimum", "Overdraft",
				"DepositsReturned", "Total"))).gameObject.AddComponent<TriggerSecondaryLabel>();
			return g;
		});
		prefabs["incomeButton"] = Prefab(() =>
		{
			GameObject g = Labels("Income", "Rent", "Interest", "Deposits", "SalaryAndTrash", "Total");
			// The salary-and-trash breakdown uses IncomeDetails, not the plain InfoButton, as its
			// button script.
			InfoButton<IncomeDetails>(g.transform, "SalaryDetails", Prefab(() => Info("IncomeDetails", "Salary and trash", "Salary", "Trash", "Total")));
			return g;
		});
		prefabs["budgetBar"] = Prefab(() => Labels("BudgetBar", "EndingBalance", "StartingBalance"));
		// This makes six prefabs keyed "BathroomSpark", "KitchenSpark" and so on. These keys must
		// match the ones CreateSpark reads in BuildMainInterface.
		foreach (string need in new[] { "Bathroom", "Kitchen", "Laundry", "Bills", "Trash", "Garage" }) prefabs[need + "Spark"] = Prefab(() => Spark(need));
		prefabs["tenantCard"] = Prefab(() =>
		{
			GameObject g = Obj("TenantInfo");
			// The card is built with no parent and then moved under TenantInfo, so the Close
			// button is its sibling, not part of the card.
			TenantCard("TenantCard").transform.parent = g.transform;
			Button<ExitButton>(g.transform, "Close");
			return g;
		});
		prefabs["tenantLeave"] = Prefab(() =>
		{
			GameObject g = Popup("TenantLeft", "An unhappy resident moved out.");
			Button<ExitButton>(g.transform, "OK");
			return g;
		});
		prefabs["winPopup"] = Prefab(() => Popup("Trophy", "The house is paid off!"));
		// The button shows "Keep playing" but is named "Resume", and Player.Click finds it by that
		// name.
		prefabs["winGame"] = Prefab(() => { GameObject g = Popup("WinGame", "You win!"); Button<WinResume>(g.transform, "Resume", "Keep playing"); return g; });
		prefabs["losePopup"] = Prefab(() => Popup("Foreclosure", "The bank took the house."));
		prefabs["loseGame"] = Prefab(() =>
		{
			GameObject g = Popup("LoseGame", "You lose.");
			// This reuses the pause menu's button with both backToMenu and Lose set.
			PauseButton menu = Button<PauseButton>(g.transform, "Main Menu");
			menu.backToMenu = true;
			menu.Lose = true;
			return g;
		});
		foreach (string key in new[] { "Manage", "Pay", "Transfer", "Evict", "Change", "Cal" })
			prefabs["help" + key] = Prefab(() => HelpPopup("Help" + key, "Help: " + key));
		prefabs["dragAndZoom"] = Prefab(() => Popup("DragAndZoom", "Drag with one finger to look around, pinch with two to zoom."));
		// There are 36 steps, matching the Enumerable.Range(1, 36) that fills
		// Tutorial.tutorialPopups.
		for (int i = 1; i <= 36; i++)
		{
			// The loop counter i is one variable shared by every pass, so each lambda captures its
			// own copy. If a builder ran after the loop, the shared counter would read 37 for all
			// of them.
			int step = i;
			prefabs["tutorial" + step] = Prefab(() => TutorialPopup(step));
		}
		prefabs["savingScreen"] = Prefab(() => Popup("Saving", "Saving..."));
		prefabs["settingsPopup"] = Prefab(Settings);
		prefabs["calendarPopup"] = Prefab(() =>
		{
			GameObject g = Obj("CalendarIcon");
			g.AddComponent<UISprite>();
			// The calendar icon has only a sprite and ChangeSprite; the icon it shows is set at
			// run time.
			g.AddComponent<ChangeSprite>();
			return g;
		});
	}

	static GameObject Tile(string name, bool rooms)
	{
		// Every tile, whether full, preview, grass or boundary, carries the "tile" tag and a 50 by
		// 1 by 50 collider covering its whole cell.
		GameObject t = Obj(name, null, "tile");
		t.AddComponent<Renderer>().sharedMaterial = Mat(name);
		BoxCollider c = t.AddComponent<BoxCollider>();
		c.size = new Vector3(TileSize, 1, TileSize);
		// Previews, grass and the boundary stop here, with no room slots, nodes or trash points.
		if (!rooms) return t;
		// q is a quarter of the tile side, 12.5. It puts each slot's centre in the middle of one
		// quarter.
		float q = TileSize / 4f;
		float[,] slot = { { -q, q }, { q, q }, { -q, -q }, { q, -q } };
		for (int i = 0; i < 4; i++)
		{
			// The slots run 1 to 4: top left, top right, bottom left, bottom right in local x and
			// z. Each is tagged "roomSlot1" to "roomSlot4" and sits 1 unit above the tile.
			GameObject s = Obj("Room Slot " + (i + 1), t.transform, "roomSlot" + (i + 1));
			s.transform.localPosition = new Vector3(slot[i, 0], 1, slot[i, 1]);
			// Each slot's collider is 25 by 25, exactly one quarter, so the four slots cover the
			// tile with no overlap.
			s.AddComponent<BoxCollider>().size = new Vector3(TileSize / 2f, 1, TileSize / 2f);
			s.AddComponent<Renderer>().sharedMaterial = Mat("DefaultTile");
		}
		// All 15 walking nodes share the one "Nodes" parent and carry the "node" tag and a node
		// script.
		GameObject nodes = Obj("Nodes", t.transform);
		// CE is the centre. On each side, 0 is at distance 24, just inside the edge at 25; 1 is
		// halfway at 12; and 2 and 3 are side points 6 units off the axis.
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
		// These five trash points are empty objects with no components, only a name and a
		// position.
		for (int i = 1; i <= 5; i++)
		{
			GameObject g = Obj("Trash" + i, t.transform);
			// With x = -20 + 8i and z flipping sign, the points are (-12,-8), (-4,8), (4,-8),
			// (12,8) and (20,-8), all at height 0.5. The even-numbered points are the ones with z
			// = +8.
			g.transform.localPosition = new Vector3(-20 + 8 * i, 0.5f, (i % 2 == 0 ? 1 : -1) * 8);
		}
		return t;
	}

	static GameObject Highlight(string name)
	{
		GameObject g = Obj(name);
		// This has the same footprint as a tile, but no "tile" tag and no child objects.
		g.AddComponent<BoxCollider>().size = new Vector3(TileSize, 1, TileSize);
		g.AddComponent<Renderer>().sharedMaterial = Mat(name);
		return g;
	}

	static GameObject Corner(string name, gameState state, int layer)
	{
		GameObject g = Obj(name, null, "MainNGUI");
		g.layer = layer;
		// The corner's only child is a "Corner" button captioned with the corner's own name, and
		// it holds the gameState given by the caller.
		Button<MainCornerNGUI>(g.transform, "Corner", name).state = state;
		return g;
	}

	static GameObject CalendarNGUI()
	{
		GameObject cal = Obj("Calendar", null, "MainNGUI");
		TweenPosition tween = cal.AddComponent<TweenPosition>();
		// Only the tween's end point and its half-second duration are set here.
		tween.to = new Vector3(-500, -300, 0);
		tween.duration = 0.5f;
		CalendarSlide slide = Button<CalendarSlide>(cal.transform, "CalendarButton", "Calendar");
		GameObject date = Obj("Date", slide.transform);
		date.AddComponent<UILabel>();
		// The date label sits inside the slide button, and the button keeps its CalendarDisplay as
		// its label.
		slide.label = date.AddComponent<CalendarDisplay>();

		GameObject highlight = Obj("Sprite(highlight)", cal.transform);
		highlight.AddComponent<UISprite>().spriteName = "highlight";
		// The highlight starts hidden. Screen skips inactive objects, so it is not listed until
		// the game shows it.
		highlight.SetActive(false);
		// The sheet's labels in the hierarchy order calendarInterface.SetCal maps: the month name, then the day cells row by row.
		GameObject sheet = Obj("Sheet", cal.transform);
		// The month comes first, then cells 1 to 6, then the last row in a mixed order, then cells
		// 7 to 35 in the loop below. That gives 43 labels in all: the month plus 42 day cells.
		int[] order = { 0, 1, 2, 3, 4, 5, 6, 38, 39, 41, 42, 37, 40, 36 };
		var cells = new List<int>(order);
		for (int i = 7; i <= 35; i++) cells.Add(i);
		foreach (int cell in cells)
		{
			// The month is the one label of the sheet that is not a day cell. It sits at y 200
			// above the grid, and the continue keeps it out of the cell arithmetic.
			if (cell == 0) { Label(sheet.transform, "Month", "", true).transform.localPosition = new Vector3(0, 200, 0); continue; }
			// The name and position come from the cell number, not from the label's place in the
			// hierarchy. Cell 38 gives row 5 and column 2, so it is named "Day6-3" at (-60,-110).
			// Cell 1 is "Day1-1" at (-180,140).
			int row = (cell - 1) / 7, col = (cell - 1) % 7;
			Label(sheet.transform, "Day" + (row + 1) + "-" + (col + 1), "").transform.localPosition = new Vector3(-180 + col * 60, 140 - row * 50, 0);
		}
		Button<CalendarButtons>(cal.transform, "PreviousMonth", "<");
		// Only the forward button sets IncrementButton; the back button keeps the default.
		Button<CalendarButtons>(cal.transform, "NextMonth", ">").IncrementButton = true;
		return cal;
	}

	static GameObject Settings()
	{
		GameObject g = Popup("Settings", "Paused");
		GameObject sound = Obj("Sound", g.transform);
		// Each sound button holds the other in its field, so one toggle can reach its partner.
		ToggleSound on = CheckButton<ToggleSound>(sound.transform, "SoundOn");
		on.isOnButton = true;
		ToggleSound off = CheckButton<ToggleSound>(sound.transform, "SoundOff");
		on.other = off;
		off.other = on;
		GameObject speed = Obj("Speed", g.transform);
		Label(speed.transform, "SpeedName", "");
		Button<SpeedAdjustment>(speed.transform, "Slower", "-");
		// Only "Faster" sets isIncreaseSpeed, so the two SpeedAdjustment buttons differ by that
		// flag alone.
		Button<SpeedAdjustment>(speed.transform, "Faster", "+").isIncreaseSpeed = true;
		Obj("Version", g.transform).AddComponent<VersionNum>();
		Button<PauseButton>(g.transform, "Resume");
		PauseButton back = Button<PauseButton>(g.transform, "Back to Menu");
		back.backToMenu = true;
		// Both Resume and Back to Menu use PauseButton. Only the menu button sets backToMenu and
		// doSaveGame.
		back.doSaveGame = true;
		return g;
	}

	/// <summary>A checkbox button: NGUI's UICheckbox first, so that it flips before the script's own click.</summary>
	static T CheckButton<T>(Transform parent, string name) where T : Component
	{
		// Unlike Button, this adds no UIButton. The click comes through the UICheckbox and the
		// script.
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
		// There is one button per gameDifficulty value, named after it, each with a
		// hidden-by-default highlight sprite as a child.
		foreach (gameDifficulty d in Enum.GetValues(typeof(gameDifficulty)))
		{
			DifficultySettings ds = Button<DifficultySettings>(g.transform, d.ToString());
			ds.diff = d;
			ds.highlight = Obj("Highlight", ds.transform);
			ds.highlight.AddComponent<UISprite>();
		}
		// Help sets activateHelp and leaves isHelp at its default. Tutorial sets activateHelp and
		// clears isHelp. Neither clears isHelp and leaves activateHelp at its default.
		ToggleHelp help = Button<ToggleHelp>(g.transform, "Help");
		help.activateHelp = true;
		ToggleHelp tutorial = Button<ToggleHelp>(g.transform, "Tutorial");
		tutorial.activateHelp = true;
		tutorial.isHelp = false;
		ToggleHelp neither = Button<ToggleHelp>(g.transform, "Neither");
		neither.isHelp = false;
		// Each of the three toggles lists the other two, so choosing one can reach both of its
		// rivals.
		help.other = new[] { tutorial, neither };
		tutorial.other = new[] { help, neither };
		neither.other = new[] { help, tutorial };
		Button<PlayGame>(g.transform, "Play");
		return g;
	}

	/// <summary>
	/// The names are both dictionary keys and object names. The order of each array is also the
	/// order of EventInterface.partyPrefabs and socPrefabs.
	/// </summary>
	static readonly string[] PartyNames = { "Birthday", "Black Light", "Block", "Cinco de Mayo", "Costume", "Foam", "Halloween", "Pool",
		"Black Tie", "Toga", "White-Tee", "School Year-End", "Semester Kick Off", "End of Semester", "Hawaiian Luau", "Super Bowl",
		"Stop Light", "Pajama", "Christmas" };
	static readonly string[] SocialNames = { "Movie Night", "Game Night", "Pancake Breakfast", "Canned Food Drive", "Walk-a-Thon",
		"Open House", "Football Tailgate", "Karaoke Night", "Spaghetti Dinner", "Battle Of The Bands", "Bake Sale", "Yard Sale",
		"Murder Mystery Dinner", "Pumpkin Decorating", "Thanksgiving Dinner", "Roller Skating", "Homecoming Float Building",
		"Ice Cream Social", "Open Mic Night", "Mock Rock" };

	static UIAtlas Atlas(string name)
	{
		// The atlas prefab is made on the first call and reused afterwards. HappyAtlas and
		// SadAtlas are first made by the party popup and then shared by the social popup and both
		// tenant cards.
		if (!prefabs.ContainsKey(name)) prefabs[name] = Prefab(() => { GameObject g = Obj(name); g.AddComponent<UIAtlas>(); return g; });
		return P(name).GetComponent<UIAtlas>();
	}

	/// <summary>The party or social event popup: two options side by side, the toggles and buttons two levels below.</summary>
	static GameObject EventPopup(string name, string what)
	{
		GameObject g = Popup(name, "Throw a " + what + "?");
		// The popup script sits on the popup root itself, not on a child.
		PrePartyPopup pre = g.AddComponent<PrePartyPopup>();
		pre.happyAtlas = Atlas("HappyAtlas");
		pre.sadAtlas = Atlas("SadAtlas");
		var picks = new List<GameObject>();
		for (int i = 1; i <= 2; i++)
		{
			GameObject o = Obj("Option" + i, g.transform);
			GameObject pic = Obj("Picture", o.transform);
			pic.AddComponent<UISprite>();
			pic.AddComponent<ChangeSprite>();
			Label(o.transform, "Cost", "");
			Label(o.transform, "Happiness", "");
			// The picks list grows by two objects per option, so after option 2 it holds Pick1,
			// Picked1, Pick2, Picked2 in that order.
			picks.Add(Obj("Pick", o.transform));
			picks.Add(Obj("Picked", o.transform));
			// GetRange takes only the last two entries, so each pair gets its sprite once. Each
			// sprite is named after its object, either "Pick" or "Picked".
			foreach (GameObject x in picks.GetRange(picks.Count - 2, 2)) x.AddComponent<UISprite>().spriteName = x.name;
		}
		// The indexes follow the list order: 0 and 1 belong to option 1, and 2 and 3 belong to
		// option 2.
		pre.event1Select = picks[0];
		pre.event1Deselect = picks[1];
		pre.event2Select = picks[2];
		pre.event2Deselect = picks[3];
		pre.normalLabel = new[] { Label(g.transform, "Choose", "Pick one, then Continue", false) };
		pre.confirmLabel = Label(g.transform, "Confirm", "Pay by debit or credit", false);
		pre.denyLabels = new[] { Label(g.transform, "Deny", "No " + what + " this week? Your residents will be sad.", false) };
		Transform buttons = Obj("Buttons", g.transform).transform;
		Button<ToggleParties>(buttons, "Toggle1", "Pick option 1").isEvent1 = true;
		Button<ToggleParties>(buttons, "Toggle2", "Pick option 2");
		Button<Continue>(buttons, "Continue");
		Button<Back>(buttons, "Back");
		// Debit and Credit both open the same payment popup. Only Debit sets isDebit.
		InfoButton<PartyButton>(buttons, "Debit", P("partyPayment")).isDebit = true;
		InfoButton<PartyButton>(buttons, "Credit", P("partyPayment"));
		// Setting tag on the component changes its GameObject's tag, just as InfoButton does for
		// the buttons it makes.
		Button<ExitParty>(buttons, "Exit", "Not this week").tag = "Info";
		return g;
	}

	static GameObject PartyPayment()
	{
		GameObject g = Popup("PartyPayment", "Payment");
		Label(g.transform, "Available", "");
		Label(g.transform, "Account", "");
		Label(g.transform, "Account2", "");
		Label(g.transform, "Cost", "");
		Label(g.transform, "Remainder", "");
		PartyPaymentButon pay = Button<PartyPaymentButon>(g.transform, "Pay");
		// As with the event popup's Exit button, the tag goes on the Pay button's GameObject.
		pay.tag = "Info";
		pay.gameObject.AddComponent<UIButtonSound>().audioClip = new AudioClip { name = "pay" };
		return g;
	}

	/// <summary>A tenant card: a front and a back side, select and deselect buttons, the spark.</summary>
	static GameObject TenantCard(string name)
	{
		GameObject g = Obj(name);
		g.AddComponent<UISprite>();
		g.AddComponent<BoxCollider>();
		// The card root has a sprite and collider but no UIButton, so it is clicked through
		// TenantToggle.
		TenantToggle card = g.AddComponent<TenantToggle>();
		card.happyAtlas = Atlas("HappyAtlas");
		card.okAtlas = Atlas("OkAtlas");
		card.sadAtlas = Atlas("SadAtlas");
		card.madAtlas = Atlas("MadAtlas");
		GameObject front = Obj("Front", g.transform);
		card.frontSide = front;
		Label(front.transform, "Name", "");
		Label(front.transform, "Social", "");
		foreach (string mood in new[] { "Happy", "Mad", "Ok", "Sad" })
		{
			GameObject box = Obj(mood, front.transform);
			box.AddComponent<UISprite>().spriteName = mood;
			// The four mood boxes are checkboxes with no script of their own, in the same order as
			// HappinessBar.
			box.AddComponent<UICheckbox>();
		}
		GameObject pic = Obj("Picture", front.transform);
		pic.AddComponent<UISprite>();
		pic.AddComponent<ChangeSprite>();
		GameObject[] stars = new GameObject[3];
		// The assignment inside the parentheses both stores the star and returns it, so the sprite
		// goes on the stored object.
		for (int i = 0; i < 3; i++) (stars[i] = Obj("Star" + (i + 1), front.transform)).AddComponent<UISprite>().spriteName = "star";
		card.oneStar = stars[0];
		card.twoStar = stars[1];
		card.threeStar = stars[2];
		GameObject back = Obj("Back", g.transform);
		card.backSide = back;
		// The back side repeats a "Name" label. The front and back each have their own, under
		// different parents.
		foreach (string l in new[] { "Name", "Description", "CreditScore", "Employed", "RentReliability", "RentsPaid" }) Label(back.transform, l, "");
		card.backStars = new GameObject[3];
		for (int i = 0; i < 3; i++) (card.backStars[i] = Obj("RoomStar" + (i + 1), back.transform)).AddComponent<UISprite>().spriteName = "star";
		card.dreamRoom = Obj("DreamRoom", back.transform).AddComponent<UISprite>();
		card.selectBttn = Button<ToggleSelect>(g.transform, "Select").gameObject;
		card.deselectBttn = Button<ToggleSelect>(g.transform, "Deselect").gameObject;
		GameObject spark = Obj("SparkIcon", g.transform);
		spark.AddComponent<UISprite>();
		card.sparksIcon = spark.AddComponent<ChangeSprite>();
		// GetComponent finds the ChangeLabel because Label adds one by default.
		card.sparkTalk = Label(g.transform, "SparkText", "").GetComponent<ChangeLabel>();
		return g;
	}

	static GameObject PostPartyPopup()
	{
		GameObject g = Popup("PostParty", "They want to move in");
		PostParty post = g.AddComponent<PostParty>();
		Label(g.transform, "SocialTotal", "");
		Label(g.transform, "FreeOneStar", "");
		Label(g.transform, "FreeTwoStar", "");
		Label(g.transform, "FreeThreeStar", "");
		post.normalText = Label(g.transform, "Normal", "Pick who moves in", false);
		post.confirmText = Label(g.transform, "ConfirmText", "Move them in?", false);
		post.denyText = Label(g.transform, "DenyText", "Nobody moves in", false);
		post.background = Obj("Background", g.transform);
		// Move In and Yes both set isYes. Skip sets isSkip, and No sets neither flag.
		post.moveIn = Button<PostPartyButton>(g.transform, "Move In").gameObject;
		post.moveIn.GetComponent<PostPartyButton>().isYes = true;
		post.skip = Button<PostPartyButton>(g.transform, "Skip").gameObject;
		post.skip.GetComponent<PostPartyButton>().isSkip = true;
		post.yes = Button<PostPartyButton>(g.transform, "Yes").gameObject;
		post.yes.GetComponent<PostPartyButton>().isYes = true;
		post.no = Button<PostPartyButton>(g.transform, "No").gameObject;
		post.moveInSound = new AudioClip { name = "moveIn" };
		return g;
	}

	/// <summary>A popup closed by a HelpExit. Only the security deposits' (shown after moving in) lets the clock run on; the others
	/// open over a screen that paused the game itself, and leave the pause to it.</summary>
	static GameObject HelpPopup(string name, string text, params string[] labels)
	{
		GameObject g = Popup(name, text);
		// Help popups made from the six help keys pass no labels and get only a title and OK.
		foreach (string l in labels) Label(g.transform, l, "");
		// The OK button is the HelpExit, and the popup's name alone decides unpauseTime.
		Button<HelpExit>(g.transform, "OK").unpauseTime = name == "SecurityDeposit";
		return g;
	}

	/// <summary>
	/// Row i holds the room buttons of tab i. There are 3, 12, 6 and 3 codes, and each code is both
	/// the button's name and its roomCode.
	/// </summary>
	public static readonly string[][] BuildTabs =
	{
		new[] { "0B01", "0B11", "0B21" },
		new[] { "0U01", "0U02", "0U03", "0U11", "0U12", "0U13", "0U21", "0U22", "0U23", "0U31", "0U32", "0U33" },
		new[] { "0S01", "0S02", "0S03", "0S11", "0S21", "0S81" },
		new[] { "T0", "T1", "T2" },
	};

	/// <summary>The build menu: four tabs, each with its room buttons.</summary>
	static GameObject BuildMenu()
	{
		GameObject g = Obj("BuildMenu");
		Building building = g.AddComponent<Building>();
		building.paymentPrompt = P("paymentPrompt");
		// The array has four slots, one for each row of BuildTabs.
		building.tabs = new GameObject[4];
		foreach (Building.State state in Enum.GetValues(typeof(Building.State)))
			Button<BuildingTabs>(g.transform, state + "Tab", state.ToString()).currState = state;
		for (int i = 0; i < 4; i++)
		{
			// Container i is named after the Building.State whose value is i, and it holds the
			// buttons of BuildTabs[i].
			building.tabs[i] = Obj(((Building.State)i).ToString(), g.transform);
			foreach (string code in BuildTabs[i]) Button<BuildingButton>(building.tabs[i].transform, code).roomCode = code;
		}
		return g;
	}

	static GameObject PaymentPrompt()
	{
		GameObject g = Popup("PaymentPrompt", "Buy it?");
		PaymentPrompt prompt = g.AddComponent<PaymentPrompt>();
		prompt.tenants = Obj("TenantIcon", g.transform);
		prompt.socialIcon = Obj("SocialIcon", g.transform);
		prompt.utilityIcon = Obj("UtilityIcon", g.transform);
		// Each icon's sprite is named after its object, so "TenantIcon", "SocialIcon" and
		// "UtilityIcon" name both.
		foreach (GameObject icon in new[] { prompt.tenants, prompt.socialIcon, prompt.utilityIcon }) icon.AddComponent<UISprite>().spriteName = icon.name;
		prompt.label = Label(g.transform, "Adds", "").GetComponent<ChangeLabel>();
		// There is one Pay button per PayingState value, named after it, and each one plays the
		// "pay" sound.
		foreach (BuildingConfirmButtons.PayingState state in Enum.GetValues(typeof(BuildingConfirmButtons.PayingState)))
		{
			Pay pay = Button<Pay>(g.transform, state.ToString());
			pay.currState = state;
			pay.gameObject.AddComponent<UIButtonSound>().audioClip = new AudioClip { name = "pay" };
		}
		return g;
	}

	/// <summary>A popup with an OverdraftExit: it keeps the clock paused until closed.</summary>
	static GameObject Notice(string name, string text)
	{
		GameObject g = Popup(name, text);
		Button<OverdraftExit>(g.transform, "OK");
		return g;
	}

	static GameObject UtilityBills()
	{
		GameObject g = Popup("UtilityBills", "Utility bills are due");
		// These labels are children of the popup in this order, and they start empty.
		foreach (string l in new[] { "WasteAmount", "WasteState", "CableAmount", "CableState", "WaterAmount", "WaterState", "GasState", "GasAmount" })
			Label(g.transform, l, "");
		foreach (string bill in new[] { "Gas", "Water", "Cable", "Waste" })
		{
			GameObject box = Obj("Pay" + bill, g.transform);
			box.AddComponent<UISprite>();
			box.AddComponent<BoxCollider>();
			// All four bills start checked, each in a box named "PayGas", "PayWater", "PayCable"
			// or "PayWaste".
			box.AddComponent<UICheckbox>().isChecked = true;
			Label(box.transform, "Label", bill, false);
		}
		// Debit and Credit share UtilityButtons and differ only by isDebit.
		Button<UtilityButtons>(g.transform, "Debit").isDebit = true;
		Button<UtilityButtons>(g.transform, "Credit");
		Button<UtilityContinue>(g.transform, "Continue");
		return g;
	}

	/// <summary>The loan or credit card bill: the balance, the minimum due, transfers from checking or savings, and leaving it.</summary>
	static GameObject BillPopup(string name, string title, bool loan)
	{
		GameObject g = Popup(name, title);
		Label(g.transform, "Balance", "");
		Label(g.transform, "MinimumDue", "");
		TransferButton checking = Button<TransferButton>(g.transform, "FromChecking", "Pay from checking");
		TransferButton savings = Button<TransferButton>(g.transform, "FromSavings", "Pay from savings");
		// Only the savings button sets isSavings. The two buttons point at each other, and both
		// open the calculator prefab.
		savings.isSavings = true;
		foreach (TransferButton t in new[] { checking, savings })
		{
			t.isLoan = loan;
			t.calculatorPref = P("calculator");
		}
		checking.other = savings;
		savings.other = checking;
		// "Later" is the button's name and "Not now" its caption. It gets the same loan flag as
		// the transfers.
		Button<BillPopupExit>(g.transform, "Later", "Not now").isLoan = loan;
		return g;
	}

	static GameObject CalculatorPopup()
	{
		GameObject g = Popup("Calculator", "Transfer");
		GameObject display = Obj("Display", g.transform);
		display.AddComponent<Calculator>();
		foreach (string l in new[] { "From", "To", "FromBalance", "ToBalance" }) Label(g.transform, l, "");
		// The digit buttons 0 to 9 are named by their digit and store it in number.
		for (int i = 0; i <= 9; i++) Button<CalculatorButton>(g.transform, i.ToString()).number = i;
		Button<ClearButton>(g.transform, "Clear");
		Button<FinishButton>(g.transform, "Finish");
		Button<CalcExit>(g.transform, "Exit");
		return g;
	}

	/// <summary>A group of labels the code fills in order, under one prefab root.</summary>
	static GameObject Labels(string name, params string[] labels)
	{
		GameObject g = Obj(name);
		foreach (string l in labels) Label(g.transform, l, "");
		return g;
	}

	/// <summary>An info popup with labels the code fills, closed by its ExitButton.</summary>
	static GameObject Info(string name, string text, params string[] labels)
	{
		GameObject g = Popup(name, text);
		foreach (string l in labels) Label(g.transform, l, "");
		Button<ExitButton>(g.transform, "Close");
		return g;
	}

	/// <summary>
	/// The constraint requires T to derive from InfoButton, so infoPrefab is always there to set.
	/// </summary>
	static T InfoButton<T>(Transform parent, string name, Transform info) where T : InfoButton
	{
		T b = Button<T>(parent, name);
		// The "Info" tag goes on the button's GameObject. The event popups' Exit button and the
		// payment Pay button set the same tag directly.
		b.tag = "Info";
		b.infoPrefab = info.gameObject;
		return b;
	}

	static GameObject MainManager()
	{
		// Both the name and the tag are "MainManager".
		GameObject g = Obj("MainManager", null, "MainManager");
		Obj("ManBack1", g.transform).AddComponent<UISprite>().spriteName = "background";
		Obj("ManBack2", g.transform).AddComponent<UISprite>().spriteName = "paper";
		// There is one tab button per ManagerTabs.Tab value, named after it with "Tab" added.
		foreach (ManagerTabs.Tab tab in Enum.GetValues(typeof(ManagerTabs.Tab)))
			Button<ManagerTabs>(g.transform, tab + "Tab", tab.ToString()).currentTab = tab;
		return g;
	}

	static GameObject HappinessBar()
	{
		GameObject g = Obj("HappinessBar");
		foreach (string mood in new[] { "Happy", "Mad", "Ok", "Sad" })
		{
			GameObject box = Obj(mood, g.transform);
			box.AddComponent<UISprite>().spriteName = mood;
			// These are the same four mood checkboxes, in the same order, as on a tenant card's
			// front.
			box.AddComponent<UICheckbox>();
		}
		return g;
	}

	static GameObject FinanceTab()
	{
		GameObject g = Labels("FinanceTab", "MortgageDue", "Savings", "CreditDue", "Checking", "MortgagePaid", "Loan", "Credit", "CreditMinimum");
		foreach (string side in new[] { "From", "To" })
		{
			GameObject group = Obj(side, g.transform);
			string[] accounts = side == "From" ? new[] { "Checking", "Savings" } : new[] { "Credit", "Loan", "Checking", "Savings" };
			foreach (string account in accounts)
			{
				// The From group has FromChecking and FromSavings. The To group has ToCredit,
				// ToLoan, ToChecking and ToSavings. They are tagged "FromAccount" or "ToAccount".
				GameObject box = Obj(side + account, group.transform, side + "Account");
				box.AddComponent<UISprite>();
				box.AddComponent<BoxCollider>();
				box.AddComponent<UICheckbox>();
				// The place comes from the account, not the side. Credit is 0, Loan 1, Checking 2
				// and Savings 3, so FromChecking gets 2 and FromSavings gets 3.
				box.AddComponent<FinanceCheckbox>().placementTopToBot = account == "Credit" ? 0 : account == "Loan" ? 1 : account == "Checking" ? 2 : 3;
				Label(box.transform, "Label", account, false);
			}
		}
		// This Transfer button sets only the calculator prefab and leaves isLoan and isSavings at
		// their defaults.
		Button<TransferButton>(g.transform, "Transfer").calculatorPref = P("calculator");
		return g;
	}

	static GameObject RosterFooter()
	{
		GameObject g = Obj("RosterFooter");
		GameObject rent = Obj("Rent", g.transform);
		string[] levels = { "RentLow", "RentMedium", "RentHigh" };
		for (int i = 0; i < 3; i++)
		{
			RentCheckbox box = CheckButton<RentCheckbox>(rent.transform, levels[i]);
			// RentLow, RentMedium and RentHigh get levels 0, 1 and 2, and all three start checked.
			box.rentLevel = i;
			box.GetComponent<UICheckbox>().isChecked = true;
		}
		// The Evict button opens the confirmation popup, which offers Confirm and Cancel.
		InfoButton<EvictButton>(g.transform, "Evict", P("evictConfirm"));
		return g;
	}

	/// <summary>A spark over a resident: clicking its button lets the clock run again.</summary>
	static GameObject Spark(string need)
	{
		GameObject g = Obj(need + "Spark");
		GameObject b = Obj("Spark", g.transform);
		// The sprite name is built from the need, so "Bathroom" gives "spark_bathroom".
		b.AddComponent<UISprite>().spriteName = "spark_" + need.ToLowerInvariant();
		b.AddComponent<BoxCollider>();
		// The collider and SparkButton sit on the "Spark" child, not on the root.
		b.AddComponent<SparkButton>();
		return g;
	}

	/// <summary>The tutorial's popups: the step's name, Next and Back, and an OK that lets the game run on where the player must act.</summary>
	static readonly int[] TutorialActs = { 3, 9, 16, 19, 20, 21, 22, 25, 26, 30, 33, 35, 36 };

	static GameObject TutorialPopup(int step)
	{
		GameObject g = Popup("Tutorial" + step, "Tutorial step " + step);
		// Step 1 gets only Next. Step 2 gets Try and Back. A step listed in TutorialActs, such as
		// 3, gets OK and Back. Any other step, such as 4, gets Next and Back.
		if (step == 2) Button<StartSlideTest>(g.transform, "Try", "Drag and pinch");
		else if (Array.IndexOf(TutorialActs, step) >= 0) Button<TutorialExit>(g.transform, "OK").unpauseTime = true;
		else Button<TutorialSpawn>(g.transform, "Next");
		// Back reuses TutorialSpawn with isNext cleared. Step 1 has no Back button.
		if (step > 1) Button<TutorialSpawn>(g.transform, "Back").isNext = false;
		return g;
	}

	// ---- the level ----

	public static void Build()
	{
		// The prefabs are made once, and every later Build reuses them as they are.
		if (prefabs == null) MakePrefabs();

		// The house: tiles first, so that tileDatabase wakes before mainInterface.
		GameObject placement = Obj("tilePlacement", null, "tilePlacement");
		placement.AddComponent<tileDatabase>();
		// The house is two cells: the straight tile at the origin and the circular tile at
		// (50,0,0).
		PlaceTile("StraightTile", 0, 0);
		PlaceTile("CircularTile", 1, 0);
		for (int x = -1; x <= 2; x++)
			for (int z = -1; z <= 1; z++)
				if (z != 0 || x < 0 || x > 1) PlaceTile("Grass", x, z);

		// Only the file name is set here; the reader gets nothing else.
		Obj("XMLReader").AddComponent<XMLReader>().fileName = "XML/TenantInfo";

		GameObject ui = Obj("UI Root", null, "Panel");
		ui.AddComponent<ClearNGUI>();
		ui.AddComponent<Scaling>();

		GameObject menu = Obj("Main Menu");
		// The menu is built inactive, so Find and Screen skip it until the game turns it on.
		menu.SetActive(false);
		menu.AddComponent<CanvasGroup>();
		// Each menu button is a uGUI Button whose click runs the script's DoWork. Player.Click
		// calls that Button's Click instead of sending NGUI messages.
		MenuButton<MainButtonNew>(menu, "New Game").DoWorkHook(b => b.DoWork());
		MainButtonNew cont = MenuButton<MainButtonNew>(menu, "Continue");
		// Continue uses the same script as New Game, with isNew cleared before its click is
		// hooked.
		cont.isNew = false;
		cont.DoWorkHook(b => b.DoWork());
		MenuButton<CreditsNew>(menu, "Credits").DoWorkHook(b => b.DoWork());
		MenuButton<QuitNew>(menu, "Quit").DoWorkHook(b => b.DoWork());

		BuildMainInterface(menu);
	}

	static void PlaceTile(string prefab, int x, int z)
	{
		// The copy gets no parent, so each tile is a root object at its grid point.
		UnityEngine.Object.Instantiate(P(prefab), new Vector3(x * TileSize, 0, z * TileSize), Quaternion.identity);
	}

	static T MenuButton<T>(GameObject menu, string name) where T : Component
	{
		GameObject g = Obj(name, menu.transform);
		g.AddComponent<UnityEngine.UI.Image>();
		g.AddComponent<UnityEngine.UI.Button>();
		T script = g.AddComponent<T>();
		// The caption is a child uGUI Text named "Text" that shows the button's name. Screen lists
		// it as a label.
		Obj("Text", g.transform).AddComponent<UnityEngine.UI.Text>().text = name;
		return script;
	}

	/// <summary>
	/// This is an extension method, allowed because Scene is a static class. It hooks the work to
	/// the Button on the same object as the script.
	/// </summary>
	static void DoWorkHook<T>(this T script, Action<T> work) where T : Component
	{
		// The lambda captures the script, so each click runs the work on that one component.
		script.GetComponent<UnityEngine.UI.Button>().onClick.Add(() => work(script));
	}

	static void BuildMainInterface(GameObject menu)
	{
		GameObject root = Obj("MainInterface", null, "MainInterface");
		// The root is placed 25 units along x, half a tile, and 400 units up.
		root.transform.localPosition = new Vector3(TileSize / 2f, 400, 0);
		Obj("Follow", root.transform);

		GameObject camObj = Obj("Main Camera", root.transform, "MainCamera");
		// Turning 90 degrees about x points the camera's forward axis straight down, looking onto
		// the tiles.
		camObj.transform.localRotation = Quaternion.Euler(90, 0, 0);
		camObj.AddComponent<Camera>();
		camObj.AddComponent<AudioSource>();
		// mainInterface is on the camera's own object, after the Camera component. Its prefab
		// fields are set at the end of this method.
		mainInterface main = camObj.AddComponent<mainInterface>();
		camObj.AddComponent<cameraSliding>().dragAndZoom = P("dragAndZoom");
		AudioManager audio = camObj.AddComponent<AudioManager>();
		audio.clips = new AudioClip[13];
		// There are thirteen clips, named "clip0" to "clip12".
		for (int i = 0; i < audio.clips.Length; i++) audio.clips[i] = new AudioClip { name = "clip" + i };
		HelpPopupDatabase help = camObj.AddComponent<HelpPopupDatabase>();
		// RecSec is first in the list, followed by the six help keys in the same order as the
		// helpManage to helpCal prefabs.
		help.helpList = new List<HelpPopups> { new HelpPopups { key = "RecSec", popUp = P("RecSec") } };
		foreach (string key in new[] { "Manage", "Pay", "Transfer", "Evict", "Change", "Cal" }) help.helpList.Add(new HelpPopups { key = key, popUp = P("help" + key) });
		Tutorial tutorial = camObj.AddComponent<Tutorial>();
		// Index 0 holds tutorial1, so step n is at index n - 1.
		tutorial.tutorialPopups = Enumerable.Range(1, 36).Select(i => P("tutorial" + i).gameObject).ToList();
		camObj.AddComponent<SaveAndLoadManager>();

		Transform cam = camObj.transform;
		GameObject manager = Obj("Manager Interface", cam);
		managerInterface manage = manager.AddComponent<managerInterface>();
		manage.TenentSlider = P("TenentSlider");
		manage.TenentPref = P("TenentPref");
		manage.overdraftPopup = P("overdraftPopup");
		manage.creditOver = P("creditOver");
		manage.utilPop = P("utilPop");
		manage.loanPop = P("loanPop");
		manage.credPop = P("credPop");
		manage.missLoan = P("missLoan");
		manage.latefee = P("latefee");
		manage.credIncrease = P("credIncrease");
		manage.credIncreaseOther = P("credIncreaseOther");
		manage.credDecrease = P("credDecrease");
		manage.utilitySoundPay = new AudioClip { name = "utilityPay" };
		// Each key here must equal a public field name of managerInterface. GetField returns null
		// for any other name, and SetValue on that null throws.
		foreach (string f in new[] { "MainManager", "utilityRooms", "happinessBarNGUI", "tenantsBar", "occupiedBedsBar", "socialBar", "utilityPrefabs",
			"utilityFooter", "finTab", "finTabFooter", "RosterFooter", "spendingButton", "incomeButton", "budgetBar" })
			typeof(managerInterface).GetField(f).SetValue(manage, P(f));
		// The method group P looks up each help prefab in the order given.
		manage.helpButtons = new[] { "CheckingHelp", "SavingsHelp", "CreditHelp", "LoanHelp", "TransferHelp" }.Select(P).ToArray();
		manage.detailButtons = new[] { P("creditDetailsButton"), P("loanDetailsButton") };
		manage.calcSound = new AudioClip { name = "calculator" };
		roster rost = manager.AddComponent<roster>();
		rost._tenantPrefab = P("tenant").gameObject;
		rost.tenantCard = P("tenantCard");
		rost.tenantLeave = P("tenantLeave");
		CreateSpark spark = manager.AddComponent<CreateSpark>();
		spark.bathromSpark = P("BathroomSpark");
		spark.kitchenSpark = P("KitchenSpark");
		spark.laundrySpark = P("LaundrySpark");
		spark.billsSpark = P("BillsSpark");
		spark.trashSpark = P("TrashSpark");
		spark.garageSpark = P("GarageSpark");
		manager.AddComponent<AudioSource>();

		GameObject events = Obj("Event Interface", cam);
		EventInterface eventInterface = events.AddComponent<EventInterface>();
		eventInterface.partyPopup = P("partyPopup");
		eventInterface.socialPopup = P("socialPopup");
		eventInterface.postPartyPopup = P("postPartyPopup");
		eventInterface.fireCode = P("fireCode");
		eventInterface.rentPopup = P("rentPopup");
		// The arrays follow the order of PartyNames and SocialNames, and each name must have a
		// prefab from MakePrefabs.
		eventInterface.partyPrefabs = PartyNames.Select(n => P(n)).ToArray();
		eventInterface.socPrefabs = SocialNames.Select(n => P(n)).ToArray();
		// EventDB is added after EventInterface on the same object.
		events.AddComponent<EventDB>();

		GameObject calendar = Obj("Calendar Interface", cam);
		// The calendar gets a day length of 6 and the calendar icon prefab, on one shared object.
		calendar.AddComponent<Calendar>().secondsPerDay = 6;
		calendar.AddComponent<calendarInterface>().calendarPopup = P("calendarPopup").gameObject;

		buildingInterface building = Obj("Building Interface", cam).AddComponent<buildingInterface>();
		// This receives the same TileSize that PlaceTile and Tile use.
		building.tileSize = TileSize;
		building.buildingPopUp = P("buildingPopUp");
		building.remodelApproval = P("remodelApproval");
		building.remodelDeny = P("remodelDeny");
		TrashManager trash = Obj("Trash Manager", cam).AddComponent<TrashManager>();
		// The trash manager gets the GameObject of the tagged trash prefab, plus its own "trash"
		// sound.
		trash.trashPrefab = P("trashPrefab").gameObject;
		trash.trashSound = new AudioClip { name = "trash" };
		Obj("Node Interface", cam).AddComponent<nodeInterface>();
		Obj("View Interface", cam).AddComponent<viewInterface>();

		// The menu given to mainInterface is the inactive uGUI menu built in Build.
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
		main.winPopup = P("winPopup");
		main.winGame = P("winGame");
		main.losePopup = P("losePopup");
		main.loseGame = P("loseGame");
	}
}
