using UnityEngine;

/// <summary>
/// Answers a mod's KMGameInfo from the scene manager and tells it when the state changes.
/// </summary>
public class ModGameInfo : MonoBehaviour
{
	protected KMGameInfo proxy;
	protected KMGameInfo.State lastState;

	protected void Awake()
	{
		proxy = GetComponent<KMGameInfo>();
		proxy.OnGetState = GetState;
		lastState = GetState();
	}

	/// <summary>
	/// The mod kit's states are the scene manager's, in the same order.
	/// </summary>
	protected KMGameInfo.State GetState()
	{
		if (SceneManager.Instance == null)
		{
			return KMGameInfo.State.Transitioning;
		}
		return (KMGameInfo.State)(int)SceneManager.Instance.CurrentState;
	}

	protected void Update()
	{
		KMGameInfo.State state = GetState();
		if (state != lastState)
		{
			lastState = state;
			if (proxy.OnStateChange != null)
			{
				proxy.OnStateChange(state);
			}
		}
	}
}
