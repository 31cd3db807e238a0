/// <summary>
/// The state the game is in.
/// </summary>
public enum gameState
{
	mainMenu,
	gameNone,
	gameCalendar,
	gameTiles,
	gameManager,
	gameTime
}

/// <summary>
/// The difficulty picked for a new game.
/// </summary>
public enum gameDifficulty
{
	easy,
	medium,
	hard
}
