// Stand-in for InControl's PlayerActionSet: a set of named actions read once a frame from one device (or the active device when none is set).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
	public abstract class PlayerActionSet
	{
		private List<PlayerAction> actions = new List<PlayerAction>();
		private List<PlayerTwoAxisAction> twoAxisActions = new List<PlayerTwoAxisAction>();

		/// <summary>
		/// The device the actions read; null means InputManager.ActiveDevice.
		/// </summary>
		public InputDevice Device { get; set; }

		protected PlayerActionSet()
		{
			InputManager.AttachPlayerActionSet(this);
		}

		public InputDevice ActiveDevice
		{
			get { return Device ?? InputManager.ActiveDevice; }
		}

		protected PlayerAction CreatePlayerAction(string name)
		{
			PlayerAction action = new PlayerAction(name, this);
			actions.Add(action);
			return action;
		}

		/// <summary>
		/// Arguments run negative X, positive X, negative Y, positive Y.
		/// </summary>
		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
		{
			PlayerTwoAxisAction action = new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);
			twoAxisActions.Add(action);
			return action;
		}

		internal void Update(ulong updateTick, float deltaTime)
		{
			InputDevice device = ActiveDevice;
			foreach (PlayerAction action in actions)
			{
				action.Update(updateTick, deltaTime, device);
			}
			foreach (PlayerTwoAxisAction action in twoAxisActions)
			{
				action.Update();
			}
		}

		/// <summary>
		/// Forgets the actions' state, so nothing reads as pressed or just pressed until new input.
		/// </summary>
		public void ClearInputState()
		{
			foreach (PlayerAction action in actions)
			{
				action.ClearInputState();
			}
			foreach (PlayerTwoAxisAction action in twoAxisActions)
			{
				action.ClearInputState();
			}
		}

		/// <summary>
		/// The set stops being updated.
		/// </summary>
		public void Destroy()
		{
			InputManager.DetachPlayerActionSet(this);
		}
	}
}
