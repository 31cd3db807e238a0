/// <summary>
/// The kinds of tile.
/// </summary>
public enum tileTypes
{
	straight,
	circular,
	outdoor,
	grass,
	boundary
}
