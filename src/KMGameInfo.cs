using System;
using UnityEngine;

/// <summary>
/// Tells a mod which state the game is in and when it changes. ModGameInfo answers.
/// </summary>
public class KMGameInfo : MonoBehaviour
{
	public enum State
	{
		Gameplay,
		Setup,
		PostGame,
		Transitioning,
		Unlock,
		ModManager,
		Quitting
	}

	public Action<State> OnStateChange;
	public Func<State> OnGetState;

	public State GetState()
	{
		return OnGetState != null ? OnGetState() : State.Transitioning;
	}
}
