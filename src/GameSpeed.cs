/// <summary>
/// Game speed.
/// </summary>
public enum GameSpeed
{
	/// <summary>
	/// All speeds are negative: slow is -2, standard -3 and fast -4, so a faster speed has a more
	/// negative value.
	/// </summary>
	slow = -2,
	standard = -3,
	fast = -4
}
