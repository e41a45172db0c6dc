/// <summary>
/// Lists three main menu states. Loading is 0, so it is the default value.
/// </summary>
public enum MainMenuEnum
{
	Loading,
	MainMenu,
	Credits
}
