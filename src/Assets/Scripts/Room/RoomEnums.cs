/// <summary>
/// Where a room sits on its tile.
/// </summary>
public enum RoomPosition
{
	topLeft,
	topRight,
	botLeft,
	botRight
}

/// <summary>
/// Whether a bedroom has a tenant.
/// </summary>
public enum RoomState
{
	NotOccupied,
	Occupied
}

/// <summary>
/// The kinds of utility room.
/// </summary>
public enum UtilRoomType
{
	bathroom,
	kitchen,
	laundry,
	garage
}

/// <summary>
/// The kinds of social room.
/// </summary>
public enum SocialRoomType
{
	Normal,
	Premium
}
