// Stand-in for InControl's InputManager: the attached devices, the active device and the per-frame update of devices and action sets (run by InControlManager).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		private static List<InputDevice> devices = new List<InputDevice>();
		private static ReadOnlyCollection<InputDevice> readOnlyDevices = new ReadOnlyCollection<InputDevice>(devices);
		private static List<PlayerActionSet> playerActionSets = new List<PlayerActionSet>();
		private static InputDevice activeDevice = InputDevice.Null;

		public static bool IsSetup { get; private set; }
		public static ulong CurrentTick { get; private set; }

		public static ReadOnlyCollection<InputDevice> Devices
		{
			get { return readOnlyDevices; }
		}

		/// <summary>
		/// The device that last had input, else InputDevice.Null.
		/// </summary>
		public static InputDevice ActiveDevice
		{
			get { return activeDevice ?? InputDevice.Null; }
			set { activeDevice = value ?? InputDevice.Null; }
		}

		/// <summary>
		/// True while any key is held.
		/// </summary>
		public static bool AnyKeyIsPressed
		{
			get { return Input.anyKey; }
		}

		public static void Setup()
		{
			IsSetup = true;
		}

		/// <summary>
		/// Detaches every device and forgets the active one.
		/// </summary>
		public static void Reset()
		{
			foreach (InputDevice device in new List<InputDevice>(devices))
			{
				DetachDevice(device);
			}
			activeDevice = InputDevice.Null;
			CurrentTick = 0;
			IsSetup = false;
		}

		public static void AttachDevice(InputDevice inputDevice)
		{
			if (inputDevice == null || devices.Contains(inputDevice))
			{
				return;
			}
			devices.Add(inputDevice);
			inputDevice.IsAttached = true;
		}

		public static void DetachDevice(InputDevice inputDevice)
		{
			if (inputDevice == null || !devices.Remove(inputDevice))
			{
				return;
			}
			inputDevice.IsAttached = false;
			inputDevice.ClearInputState();
			if (activeDevice == inputDevice)
			{
				activeDevice = InputDevice.Null;
			}
		}

		/// <summary>
		/// One frame: each device reports and commits its controls, the device with the newest
		/// input becomes active, then every action set reads its bindings.
		/// </summary>
		public static void Update()
		{
			if (!IsSetup)
			{
				return;
			}
			CurrentTick++;
			float deltaTime = Time.unscaledDeltaTime;
			foreach (InputDevice device in new List<InputDevice>(devices))
			{
				device.Update(CurrentTick, deltaTime);
				device.Commit(CurrentTick);
			}
			InputDevice newest = activeDevice;
			foreach (InputDevice device in devices)
			{
				if (device.LastInputTick == CurrentTick && (newest == InputDevice.Null || !newest.IsAttached || newest.LastInputTick < CurrentTick))
				{
					newest = device;
				}
			}
			activeDevice = newest;
			foreach (PlayerActionSet actionSet in new List<PlayerActionSet>(playerActionSets))
			{
				actionSet.Update(CurrentTick, deltaTime);
			}
		}

		internal static void AttachPlayerActionSet(PlayerActionSet playerActionSet)
		{
			if (!playerActionSets.Contains(playerActionSet))
			{
				playerActionSets.Add(playerActionSet);
			}
		}

		internal static void DetachPlayerActionSet(PlayerActionSet playerActionSet)
		{
			playerActionSets.Remove(playerActionSet);
		}
	}
}
