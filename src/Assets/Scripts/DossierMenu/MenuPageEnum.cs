/*
 * Numbers the dossier menu's pages with fixed integer values, from setup through freeplay vetos.
 */
namespace Assets.Scripts.DossierMenu
{
  public enum MenuPageEnum
  {
    SetupMenu = 0,
    GameplayMenu = 1,
    OptionsMenu = 2,
    CreditsMenu = 3,
    DemoMenu = 4,
    SoundMenu = 5,
    GraphicsMenu = 6,
    AccessibilityMenu = 7,
    FreeplayVetosMenu = 8,
  }
}
