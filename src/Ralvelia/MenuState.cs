namespace Ralvelia
{
	/// <summary>
	/// The main menu's menu_state (RGame.MainMenuUpdate): 0 is the main list of rows.
	/// </summary>
	public enum MenuState
	{
		MAIN
	}
}
