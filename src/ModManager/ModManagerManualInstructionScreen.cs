using TMPro;

/// <summary>
/// Tells where mods and their manuals go: each mod's folder under the mods folder, manuals in its
/// Manual folder.
/// </summary>
public class ModManagerManualInstructionScreen : RootSelectableMenuScreen
{
	public TextMeshPro PathText;
	public Selectable BackButton;

	protected override void Awake()
	{
		base.Awake();
		BackButton.OnInteract = PopScreen;
	}

	public override void Load()
	{
		base.Load();
		PathText.text = ModManager.ModsFolderPath;
	}
}
