// Stand-in for InControl's PlayerAction: a named action bound to device controls and keys, with this frame's value and pressed state.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
	public class PlayerAction
	{
		private List<BindingSource> bindings = new List<BindingSource>();

		public string Name { get; protected set; }
		public PlayerActionSet Owner { get; protected set; }

		public float Value { get; protected set; }
		public float LastValue { get; protected set; }
		public bool IsPressed { get; protected set; }
		public bool LastState { get; protected set; }
		public ulong UpdateTick { get; protected set; }

		/// <summary>
		/// Unlike InControl, whose constructor adds the action to its owner, this one only stores
		/// the owner.
		/// </summary>
		public PlayerAction(string name, PlayerActionSet owner)
		{
			Name = name;
			Owner = owner;
		}

		public ReadOnlyCollection<BindingSource> Bindings
		{
			get { return bindings.AsReadOnly(); }
		}

		public bool WasPressed
		{
			get { return IsPressed && !LastState; }
		}

		public bool WasReleased
		{
			get { return !IsPressed && LastState; }
		}

		public void AddDefaultBinding(InputControlType control)
		{
			AddDefaultBinding(new DeviceBindingSource(control));
		}

		public void AddDefaultBinding(Key key)
		{
			AddDefaultBinding(new KeyBindingSource(key));
		}

		/// <summary>
		/// No null or duplicate check here; InControl skips a null binding and adds the same one
		/// only once.
		/// </summary>
		public void AddDefaultBinding(BindingSource binding)
		{
			bindings.Add(binding);
		}

		/// <summary>
		/// The strongest binding gives the value; the action is pressed while it is not zero.
		/// </summary>
		internal void Update(ulong updateTick, float deltaTime, InputDevice device)
		{
			float value = 0f;
			foreach (BindingSource binding in bindings)
			{
				float bindingValue = binding.GetValue(device);
				if (Mathf.Abs(bindingValue) > Mathf.Abs(value))
				{
					value = bindingValue;
				}
			}
			LastValue = Value;
			LastState = IsPressed;
			Value = value;
			IsPressed = value != 0f;
			UpdateTick = updateTick;
		}

		internal void ClearInputState()
		{
			Value = LastValue = 0f;
			IsPressed = LastState = false;
		}

		public static implicit operator bool(PlayerAction action)
		{
			return action.IsPressed;
		}
	}
}
