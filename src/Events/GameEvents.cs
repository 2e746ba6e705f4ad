/*
 * Static delegate hooks for game-state changes, opening or closing the manual, and mods being
 * enabled or disabled.
 */
namespace Assets.Scripts.Events
{
	public class GameEvents
	{
		public delegate void GameStateChangedEvent(SceneManager.State state);
		public delegate void ViewingManualEvent(bool viewing);
		public delegate void ModsEnabledChangedEvent(bool enabled);
	
		public static GameStateChangedEvent OnGameStateChange;
		public static ViewingManualEvent OnViewManual;
		public static ModsEnabledChangedEvent OnModsEnabled;
	}
}
