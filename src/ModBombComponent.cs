using Assets.Scripts.Missions;
using Assets.Scripts.Records;

/// <summary>
/// The game's side of a mod's KMBombModule: passes and strikes the mod reports go through the
/// game's own HandlePass/HandleStrike, and the mod hears when the module activates.
/// </summary>
public class ModBombComponent : BombComponent
{
	protected KMBombModule proxy;

	/// <summary>
	/// Marks the module as a mod module before it is ever instantiated, so copies count under the
	/// mod type.
	/// </summary>
	public void OnLoadFromBundle()
	{
		ComponentType = ComponentTypeEnum.Mod;
	}

	protected override void Awake()
	{
		proxy = GetComponent<KMBombModule>();
		foreach (ModSelectable selectable in GetComponentsInChildren<ModSelectable>(true))
		{
			selectable.CopySettingsFromProxy();
		}
		base.Awake();
		proxy.OnPass = delegate
		{
			HandlePass();
			return true;
		};
		proxy.OnStrike = delegate
		{
			HandleStrike(InteractionTypeEnum.PushButton);
			return true;
		};
	}

	public override void Activate()
	{
		base.Activate();
		if (proxy.OnActivate != null)
		{
			proxy.OnActivate();
		}
	}

	public override string GetModuleDisplayName()
	{
		return proxy.ModuleDisplayName;
	}
}
