/*
 * Shows a scrollable credits page and a licenses page that the player switches between. Initialize
 * first cuts platform-tagged sections out of the raw credits and license text, then localizes the
 * bracketed section titles in the credits into CreditsText. Show always opens on credits. The
 * toggle entry swaps which text is active, points the shared TextScroller at it with its own
 * speed, and swaps the toggle label and page title. OnLocalize reruns the title localization from
 * the stored, already stripped credits text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Assets.Scripts.DossierMenu
{
	public class CreditsMenuPage : MenuPage
	{
		protected enum DisplayModeEnum
		{
			Credits,
			Licenses
		}

		protected static readonly string TAG_DAYDREAM = "daydream";

		protected static readonly string TAG_GEARVR = "gearvr";

		protected static readonly string TAG_OCULUS = "oculus";

		protected static readonly string TAG_PS4 = "ps4";

		protected static readonly string TAG_PC = "pc";

		protected static readonly string TAG_SWITCH = "switch";

		protected static readonly string TAG_XBOX = "xbox";

		protected static readonly string TAG_MOBILE = "mobile";

		public TextScroller TextScroller;

		public MenuEntry BackEntry;

		public MenuEntry ToggleEntry;

		public TMPro.TextMeshPro CreditsText;

		public TMPro.TextMeshPro LicenseText;

		[TextArea]
		public string UnlocalizedCreditsText;

		/// <summary>
		/// Starts with every platform tag; sections wrapped in any tag still listed here are
		/// deleted along with their content.
		/// </summary>
		private List<string> removeTextTags = new List<string>
		{
			TAG_DAYDREAM,
			TAG_GEARVR,
			TAG_MOBILE,
			TAG_OCULUS,
			TAG_PC,
			TAG_PS4,
			TAG_SWITCH,
			TAG_XBOX
		};

		/// <summary>
		/// Tags whose markers are removed but whose content is kept.
		/// </summary>
		private List<string> keepTextTags = new List<string>();

		protected DisplayModeEnum currentDisplayMode;

		public override void Initialize()
		{
			base.Initialize();
			// Must run before LocalizeSectionTitles, which reads UnlocalizedCreditsText and
			// expects the platform sections to be gone already.
			RemoveAllPlatformSpecificText();
			LocalizeSectionTitles();
		}

		protected void RemoveAllPlatformSpecificText()
		{
			// The pc and oculus sections are kept, so Except leaves daydream, gearvr, mobile, ps4,
			// switch and xbox to be removed.
			keepTextTags.Add(TAG_PC);
			keepTextTags.Add(TAG_OCULUS);
			removeTextTags = removeTextTags.Except(keepTextTags).ToList();
			// Overwrites the stored source text, so every later OnLocalize pass starts from the
			// stripped text.
			UnlocalizedCreditsText = RemovePlatformSpecificText(UnlocalizedCreditsText);
			LicenseText.text = RemovePlatformSpecificText(LicenseText.text);
		}

		protected string RemovePlatformSpecificText(string text)
		{
			string removePattern = string.Join("|", removeTextTags.ToArray());
			// The lazy match with Singleline lets a section span lines but end at the first
			// closing tag. Trailing line breaks are removed too, so no blank lines are left
			// behind. For example, "<ps4>A</ps4>\nB" becomes "B".
			text = Regex.Replace(text, $"<(?:{removePattern})>.*?</(?:{removePattern})>(?:\r\n|\n)*", string.Empty, RegexOptions.Singleline);
			string keepPattern = string.Join("|", keepTextTags.ToArray());
			// Second pass deletes only the tag markers of kept tags, so "<pc>C</pc>" becomes "C".
			text = Regex.Replace(text, $"<(?:{keepPattern})>|</(?:{keepPattern})>", string.Empty);
			return text;
		}

		public void OnLocalize()
		{
			if (initialized)
			{
				LocalizeSectionTitles();
				TextScroller.Reset();
				Localization.MainTranslation = null;
			}
		}

		public void LocalizeSectionTitles()
		{
			string text = UnlocalizedCreditsText;
			// Matches are taken from the original string, so replacing text inside the loop does
			// not disturb the iteration. Each "[term]" is a localization key that is replaced
			// everywhere it occurs. A term with no translation is logged and left in brackets.
			foreach (Match match in Regex.Matches(text, "\\[(.*?)\\]"))
			{
				string term = match.Groups[1].Value;
				string localizedString = Localization.GetLocalizedString(term, true);
				if (localizedString == null)
				{
					logger.ErrorFormat("No translation for credits term {0}", term);
				}
				else
				{
					text = Regex.Replace(text, $"\\[(?:{term})\\]", localizedString);
				}
			}
			CreditsText.text = text;
		}

		public override void Show(float titleTypeDelay, bool playSound = true)
		{
			// Called before base.Show so that every visit starts on credits, with the scroll
			// reset, even if the player left on licenses.
			ShowCredits();
			base.Show(titleTypeDelay, playSound);
		}

		public override void CreateEntries()
		{
			entryList = new List<MenuEntry>();
			entryList.Add(BackEntry);
			entryList.Add(ToggleEntry);
			BackEntry.OnInteract += BackDelegate;
			ToggleEntry.OnInteract += ToggleDisplay;
			// Both entries forward analog input to the TextScroller, so the text scrolls whichever
			// of the two is selected.
			InteractiveObject backInteractiveObject = BackEntry.gameObject.AddComponent<InteractiveObject>();
			backInteractiveObject.OnHandleAnalog += TextScroller.HandleAnalog;
			InteractiveObject toggleInteractiveObject = ToggleEntry.gameObject.AddComponent<InteractiveObject>();
			toggleInteractiveObject.OnHandleAnalog += TextScroller.HandleAnalog;
		}

		/// <summary>
		/// Does nothing, so the back and toggle entries stay where they were placed.
		/// </summary>
		protected override void PositionEntries()
		{
		}

		protected override void SetupSelectionHierarchy()
		{
			// Only visible entries become selectable children, laid out two per row so back and
			// toggle sit side by side. In motion-control mode, selection drills into the page at
			// once.
			int visibleEntries = entryList.Where((MenuEntry x) => !x.IsHidden).Count();
			selectable.Children = new Selectable[visibleEntries];
			selectable.ChildRowLength = 2;
			int childIndex = 0;
			foreach (MenuEntry entry in entryList)
			{
				if (!entry.IsHidden)
				{
					selectable.Children[childIndex++] = entry.GetComponent<Selectable>();
				}
			}
			foreach (Selectable child in selectable.Children)
			{
				child.Parent = this.selectable;
			}
			this.selectable.Init();
			if (KTInputManager.Instance.IsMotionControlMode())
			{
				this.selectable.OnDrillTo();
			}
		}

		protected bool ToggleDisplay()
		{
			switch (currentDisplayMode)
			{
			case DisplayModeEnum.Credits:
				ShowLicenses();
				break;
			case DisplayModeEnum.Licenses:
				ShowCredits();
				break;
			}
			// Only the display mode changes here; each branch switches to the other page.
			return false;
		}

		protected void ShowCredits()
		{
			currentDisplayMode = DisplayModeEnum.Credits;
			CreditsText.gameObject.SetActive(value: true);
			LicenseText.gameObject.SetActive(value: false);
			TextScroller.Text = CreditsText;
			// Credits scroll at a 0.5 modifier and licenses at 0.7. Reset restarts scrolling for
			// the newly assigned text. The toggle label always names the page it will switch to.
			TextScroller.ScrollSpeedModifier = 0.5f;
			TextScroller.Reset();
			ToggleEntry.SetTerm("Dossier/title_licenses", null);
			menuTerm = "Dossier/title_credits";
			Localization.SetTerm(menuTerm, Parent.TitleText.gameObject);
			Parent.TitleText.TypeText(0f);
		}

		protected void ShowLicenses()
		{
			currentDisplayMode = DisplayModeEnum.Licenses;
			LicenseText.gameObject.SetActive(value: true);
			CreditsText.gameObject.SetActive(value: false);
			TextScroller.Text = LicenseText;
			TextScroller.ScrollSpeedModifier = 0.7f;
			TextScroller.Reset();
			ToggleEntry.SetTerm("Dossier/title_credits", null);
			menuTerm = "Dossier/title_licenses";
			Localization.SetTerm(menuTerm, Parent.TitleText.gameObject);
			Parent.TitleText.TypeText(0f);
		}
	}
}
