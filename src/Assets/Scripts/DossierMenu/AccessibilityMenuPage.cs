/*
 * Sets the page's title term after the base setup, then builds two entries in order: the freeplay
 * vetoes and back.
 */
using System.Collections.Generic;

namespace Assets.Scripts.DossierMenu
{
	/// <summary>
	/// Accessibility options: leads to the freeplay vetoes, which AccessibilitySettings keeps.
	/// </summary>
	public class AccessibilityMenuPage : MenuPage
	{
		protected MenuEntry freeplayVetosEntry;

		public override void Initialize()
		{
			base.Initialize();
			menuTerm = "Dossier/title_accessibility";
		}

		public override void CreateEntries()
		{
			entryList = new List<MenuEntry>();
			freeplayVetosEntry = AddEntry("FreeplayVetos", "Dossier/label_accessibilityVetos", ShowFreeplayVetosMenu);
			AddEntry("Back", "General/menu_back", BackDelegate);
			// The vetoes entry gets the Selectable of the parent's freeplay vetoes page as its one
			// child, so it needs the entry that AddEntry returned above.
			freeplayVetosEntry.Children = new Selectable[] { Parent.FreeplayVetosMenuPage.GetComponent<Selectable>() };
		}
	}
}
