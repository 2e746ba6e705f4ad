using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Mods;

/// <summary>
/// What one mod's folder holds: its assemblies and bundles.
/// </summary>
public class SteamWorkshopChildItemsPopup : RootSelectableMenuScreen
{
	public Selectable BackButton;
	public ModInfo Item;
	public List<string> ChildItems = new List<string>();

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
		ChildItems.Clear();
		foreach (string path in Directory.GetFiles(Item.FilePath))
		{
			string extension = Path.GetExtension(path).ToLowerInvariant();
			if (extension == ".dll" || extension == ".bundle")
			{
				ChildItems.Add(Path.GetFileName(path));
			}
		}
		base.EnterScreen(onComplete);
	}
}
