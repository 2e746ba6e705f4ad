/*
 * Connects a mod's KMNeedyModule to the game's needy timer. Awake copies the proxy's countdown
 * time and child selectable settings, then wires the proxy's pass and strike calls into the game's
 * handlers. The overrides run the base behaviour and then call the matching proxy callback, when
 * one is set.
 */
using Assets.Scripts.Missions;
using Assets.Scripts.Records;

/// <summary>
/// The game's side of a mod's KMNeedyModule: the game's needy timer runs it, and the mod hears
/// when it starts, stops and runs out.
/// </summary>
public class ModNeedyComponent : NeedyComponent
{
	protected KMNeedyModule proxy;

	public void OnLoadFromBundle()
	{
		ComponentType = ComponentTypeEnum.NeedyMod;
	}

	protected override void Awake()
	{
		proxy = GetComponent<KMNeedyModule>();
		// Copied before base.Awake, so the base wakes with the mod's countdown and selectables
		// already set.
		CountdownTime = proxy.CountdownTime;
		foreach (ModSelectable selectable in GetComponentsInChildren<ModSelectable>(true))
		{
			selectable.CopySettingsFromProxy();
		}
		base.Awake();
		proxy.OnPass = delegate
		{
			HandlePass();
			OnSolved();
			return true;
		};
		proxy.OnStrike = delegate
		{
			HandleStrike(InteractionTypeEnum.Needy);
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

	protected override void ResetAndStart()
	{
		base.ResetAndStart();
		if (State == NeedyStateEnum.Running && proxy.OnNeedyActivation != null)
		{
			proxy.OnNeedyActivation();
		}
	}

	protected override void OnSolved()
	{
		// State is read before base.OnSolved, so the mod hears of deactivation only when the
		// module was running beforehand.
		bool wasRunning = State == NeedyStateEnum.Running;
		base.OnSolved();
		if (wasRunning && proxy.OnNeedyDeactivation != null)
		{
			proxy.OnNeedyDeactivation();
		}
	}

	protected override void OnTimerExpired()
	{
		// The mod is told before the base handles the expiry.
		if (proxy.OnTimerExpired != null)
		{
			proxy.OnTimerExpired();
		}
		base.OnTimerExpired();
	}

	public override string GetModuleDisplayName()
	{
		return proxy.ModuleDisplayName;
	}
}
