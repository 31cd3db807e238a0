/// <summary>
/// The months of the calendar. all (0) stands for any month, January is 1.
/// </summary>
public enum Month
{
	all = 0,
	January,
	February,
	March,
	April,
	May,
	June,
	July,
	August,
	September,
	October,
	November,
	December,
	None
}

/// <summary>
/// The days of the week.
/// </summary>
public enum Weekday
{
	Sunday,
	Monday,
	Tuesday,
	Wednesday,
	Thursday,
	Friday,
	Saturday
}
