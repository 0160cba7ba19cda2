/// <summary>
/// Classifies a thing as good (1), neutral (0, the default) or bad (-1).
/// </summary>
public enum TypeOfThing
{
	good = 1,
	neutral = 0,
	bad = -1
}
