namespace VELRALIX.TrailerParkKingEp2.Enumerations
{
	/// <summary>
	/// The screen CMainMenuState shows once its scene has loaded; 1 is the main menu.
	/// </summary>
	public enum LoadingScreenType
	{
		LoadingMainMenu = 1
	}
}
