using System;
using TMPro;
using Assets.Scripts.Mods;

/// <summary>
/// One mod's title, author, version and description.
/// </summary>
public class ModDetailScreen : RootSelectableMenuScreen
{
	public TextMeshPro TitleText;
	public TextMeshPro DescriptionText;
	public Selectable BackButton;
	public ModInfo Mod;

	protected override void Awake()
	{
		base.Awake();
		BackButton.OnInteract = PopScreen;
	}

	/// <summary>
	/// Filled on entering: the screen is loaded before the caller sets what it shows.
	/// </summary>
	public override void EnterScreen(Action onComplete)
	{
		TitleText.text = Mod.Title;
		DescriptionText.text = string.Format("{0} {1}\n{2}", Mod.Author, Mod.Version, Mod.Description);
		base.EnterScreen(onComplete);
	}
}
