/// <summary>
/// The game speeds, slowest first.
/// </summary>
public enum SpeedSettings
{
	Turtle,
	Slow,
	Normal,
	Fast,
	Blazing
}
