/// <summary>
/// A tenant's gender.
/// </summary>
public enum Gender
{
	Male,
	Female
}

/// <summary>
/// The rent level, in the order of RentCheckbox.rentLevel (0, 1, 2).
/// </summary>
public enum Rent
{
	low,
	medium,
	high
}
