using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene with its own PlayerPrefs file, as a new run of the game.</summary>
public abstract class Game : IDisposable
{
	/// <summary>
	/// Each test gets its own prefs file, which Dispose deletes.
	/// </summary>
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "manor-test-" + Guid.NewGuid().ToString("N") + ".json");
	protected Player player;

	protected Player Start(int seed = 1)
	{
		// The platform is set before Player is created.
		Application.platform = RuntimePlatform.LinuxPlayer;
		player = new Player(prefs, seed);
		return player;
	}

	/// <summary>A new game from the main menu with the given difficulty, no help, no tutorial.</summary>
	protected Player NewGame(string difficulty = "medium", int seed = 1)
	{
		Start(seed);
		player.Wait(1);
		player.Click("New Game");
		player.Click(difficulty);
		player.Click("Neither");
		player.Click("Play");
		return player;
	}

	/// <summary>In the build menu: picks a room on its tab, taps the slot, and pays when the prompt comes.</summary>
	protected void Build(string code, string slot, string pay = "Debit")
	{
		if (player.Find("BuildMenu(Clone)") == null) player.Click("BuildCorner(Clone)/Corner");
		// The tab is the index of the BuildTabs group that holds the code, named through
		// Building.State. A code in no group gives -1.
		int tab = Array.FindIndex(Scene.BuildTabs, t => Array.IndexOf(t, code) >= 0);
		player.Click(((Building.State)tab) + "Tab");
		player.Click(code);
		player.TapOn(slot);
		// This waits at most 300 frames for the payment prompt.
		for (int i = 0; i < 300 && player.Find("PaymentPrompt(Clone)/" + pay) == null; i++) player.Frame();
		player.Click("PaymentPrompt(Clone)/" + pay);
		player.Frame();
	}

	/// <summary>Builds a three-star bedroom and a social room worth 3, and leaves the build menu.</summary>
	protected void BuildHouse()
	{
		Build("0B21", "StraightTile(Clone)/Room Slot 2");
		Build("0S03", "StraightTile(Clone)/Room Slot 4");
		player.Click("BuildCorner(Clone)/Corner");
	}

	/// <summary>Sets the fastest game speed in the pause menu, as a player in a hurry does.</summary>
	protected void Blazing()
	{
		player.Click("PauseCorner(Clone)/Corner");
		player.Click("Faster");
		player.Wait(0.3f);
		player.Click("Faster");
		player.Click("Resume");
	}

	/// <summary>Lets the game run until the condition holds, answering what comes on the way as a player in a hurry does: sparks
	/// clicked, parties and social events declined, bills left for later, notices closed.</summary>
	protected void RunUntil(Func<bool> done, float seconds = 200)
	{
		string[] answers = { "PartyPopup(Clone)/Buttons/Exit", "SocialPopup(Clone)/Buttons/Exit", "Spark", "UtilityBills(Clone)/Continue",
			"Rent(Clone)/OK", "LoanBill(Clone)/Later", "CreditBill(Clone)/Later", "LateFee(Clone)/OK", "CreditUp(Clone)/OK",
			"CreditUpMax(Clone)/OK", "CreditDown(Clone)/OK", "MissedLoan(Clone)/OK" };
		// A click and a plain frame both count one FrameTime against the time limit. The first
		// listed popup found is answered first.
		for (float t = 0; t < seconds && !done(); t += Player.FrameTime)
		{
			string answer = answers.FirstOrDefault(a => player.Find(a) != null);
			if (answer != null) player.Click(answer);
			else player.Frame();
		}
		// The test fails here if the time ran out before the condition held.
		Assert.True(done());
	}

	/// <summary>Pays the first Friday's low party (Toggle1), or the one named, by debit and waits for the post-party cards.</summary>
	protected void ToPostParty(string party = "Toggle1")
	{
		RunUntil(() => player.Find("PartyPopup(Clone)") != null, 60);
		player.Click(party);
		player.Click("Continue");
		player.Click("Debit");
		player.Click("Pay");
		RunUntil(() => player.Find("PostParty(Clone)") != null, 20);
		// One more frame lets the cards finish setting up.
		player.Frame();
	}

	/// <summary>A new game with a house and one resident moved in after the first party.</summary>
	protected tenant MoveInOne(string difficulty = "medium")
	{
		NewGame(difficulty);
		BuildHouse();
		ToPostParty();
		// The resident is the card whose Select button Find reaches first.
		tenant t = player.Find("TenantCard(Clone)/Select").transform.parent.GetComponent<TenantToggle>().GetTenant();
		player.Click("TenantCard(Clone)/Select");
		player.Click("Move In");
		player.Click("SecurityDeposit(Clone)/OK");
		return t;
	}

	/// <summary>Types an amount on the calculator, a key at a time (a key takes a new press after its quarter-second cooldown).</summary>
	protected void Type(string digits)
	{
		foreach (char d in digits)
		{
			player.Click(d.ToString());
			player.Wait(0.3f);
		}
	}

	/// <summary>
	/// Text throws if nothing is found at that path.
	/// </summary>
	protected string Text(string path) { return player.Find(path).GetComponent<UILabel>().text; }

	protected managerInterface Manager { get { return managerInterface.Instance(); } }

	public void Dispose()
	{
		if (File.Exists(prefs)) File.Delete(prefs);
	}
}
