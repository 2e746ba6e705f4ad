using System.Collections.Generic;

/// <summary>
/// Keeps the mods found and loaded, and what they add to the game. No mod is loaded until the
/// player's mod settings enable them.
/// </summary>
public class ModManager
{
	protected static ModManager instance;

	public static ModManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ModManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// Module IDs of the bomb modules the loaded mods provide.
	/// </summary>
	protected List<string> loadedModuleIDs = new List<string>();

	/// <summary>
	/// Module count of the largest bomb casing a loaded mod adds; 0 with no mod casing.
	/// </summary>
	protected int maximumModules;
	protected int maximumModulesFrontFace;

	public bool ModsFound()
	{
		return false;
	}

	public bool AreModsEnabled()
	{
		return false;
	}

	public bool ShouldShowModBrochure()
	{
		return ModsFound();
	}

	public bool HasModule(string moduleID)
	{
		return loadedModuleIDs.Contains(moduleID);
	}

	public int GetMaximumModules()
	{
		return maximumModules;
	}

	public int GetMaximumModulesFrontFace()
	{
		return maximumModulesFrontFace;
	}
}
