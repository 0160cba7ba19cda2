/// <summary>
/// Signed horizontal direction: left is 1, right is -1, none is 0.
/// </summary>
public enum Direction
{
	none = 0,
	left = 1,
	right = -1
}
