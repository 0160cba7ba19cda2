/// <summary>
/// Named music selections, with off as the first, zero value.
/// </summary>
public enum MusicType
{
	off,
	mainMenu,
	horstTheme,
	horstChase,
	horstSurvival
}
