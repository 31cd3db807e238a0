using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene with its own PlayerPrefs file, as a new run of the game.</summary>
public abstract class Game : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "manor-test-" + Guid.NewGuid().ToString("N") + ".json");
	protected Player player;

	protected Player Start(int seed = 1)
	{
		Application.platform = RuntimePlatform.LinuxPlayer;
		player = new Player(prefs, seed);
		return player;
	}

	/// <summary>A new game from the main menu with the given difficulty, no help, no tutorial.</summary>
	protected Player NewGame(string difficulty = "medium", int seed = 1)
	{
		Start(seed);
		player.Click("New Game");
		player.Click(difficulty);
		player.Click("Neither");
		player.Click("Play");
		return player;
	}

	protected string Text(string path) { return player.Find(path).GetComponent<UILabel>().text; }

	protected managerInterface Manager { get { return managerInterface.Instance(); } }

	public void Dispose()
	{
		if (File.Exists(prefs)) File.Delete(prefs);
	}
}
