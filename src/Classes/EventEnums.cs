/// <summary>
/// The kinds of event the calendar fires.
/// </summary>
public enum GameEventType
{
	None,
	Party,
	Social,
	RentCollect,
	PostParty,
	Bill
}

/// <summary>
/// The tier of an event option.
/// </summary>
public enum TierType
{
	low,
	med,
	high
}

/// <summary>
/// The bills the house pays.
/// </summary>
public enum BillType
{
	CableNet,
	GasElectric,
	WasteRecycling,
	WaterSewer,
	HouseLoan,
	CreditCard,
	None,
	Reject
}

/// <summary>
/// The stat a result changes.
/// </summary>
public enum StatCategory
{
}

/// <summary>
/// The type of an event prompt.
/// </summary>
public enum eType
{
}
