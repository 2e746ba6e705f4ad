/*
 * Loads a prefab from Resources when the component wakes and attaches the instance as a child at
 * the local origin. The path is the platform resources folder plus PathToPrefab, unless
 * InputBasedOverride is set. In that case the current control type and platform subtype pick one
 * of the other path fields. Failures are logged and leave PrefabInstance null.
 */
using UnityEngine;
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using log4net;

public class PrefabOverride : MonoBehaviour
{
	protected static ILog logger = LogManager.GetLogger(typeof(PrefabOverride));

	public string PathToPrefab;
	public bool InputBasedOverride;
	public string PathToGamepadPrefab;
	public string PathToGamepadNonVRPrefab;
	public string PathToGazePrefab;
	public string PathToDaydreamPrefab;
	public string PathToMousePrefab;
	public string PathToOSXMousePrefab;
	public string PathToOculusTouchPrefab;
	public string PathToSteamVRControllerPrefab;
	public string PathToGearVR3DOFPrefab;
	public string PathToOculusGo3DOFPrefab;
	public string PathToOculusQuestMotionPrefab;
	public string PathToOculusQuest2MotionPrefab;

	/// <summary>
	/// Stays null until Awake instantiates a prefab, and remains null under touch control or when a
	/// load fails.
	/// </summary>
	protected GameObject prefabInstance;
	public GameObject PrefabInstance { get { return prefabInstance; } }

	void Awake()
	{
		// For example, on PC GetResourcesPath returns "PC", so a PathToPrefab of "Menus/Pointer"
		// loads "PC/Menus/Pointer".
		string path = AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + PathToPrefab;
		if (InputBasedOverride)
		{
			if (KTInputManager.Instance.CurrentControlType == ControlType.Gaze)
			{
				path = AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + PathToGazePrefab;
			}
			else if (KTInputManager.Instance.CurrentControlType == ControlType.ThreeDOF)
			{
				// 3DOF controllers pick the GearVR or Oculus Go prefab by subtype; every other
				// subtype falls back to the Daydream path.
				switch (AbstractPlatformUtil.Instance.PlatformSubtype)
				{
					case AbstractPlatformUtil.PlatformSubtypeEnum.GearVR:
						path = AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + PathToGearVR3DOFPrefab;
						break;
					case AbstractPlatformUtil.PlatformSubtypeEnum.OculusGo:
						path = AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + PathToOculusGo3DOFPrefab;
						break;
					default:
						path = AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + PathToDaydreamPrefab;
						break;
				}
			}
			else if (KTInputManager.Instance.CurrentControlType == ControlType.Mouse)
			{
				path = AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + PathToMousePrefab;
			}
			else if (KTInputManager.Instance.CurrentControlType == ControlType.Motion)
			{

				// The Quest and Quest 2 subtypes are checked before the VR device type, so they
				// never reach the OpenVR or Oculus Touch choice below.
				if (AbstractPlatformUtil.Instance.PlatformSubtype == AbstractPlatformUtil.PlatformSubtypeEnum.OculusQuest)
				{
					// Use Quest specific prefab
					path = AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + PathToOculusQuestMotionPrefab;
				}
				else if (AbstractPlatformUtil.Instance.PlatformSubtype == AbstractPlatformUtil.PlatformSubtypeEnum.OculusQuest2)
				{
					// Use Quest2 specific prefab
					path = AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + PathToOculusQuest2MotionPrefab;
				}
				else
				{
					// Use device specific prefab
					switch (Assets.Scripts.VR.AbstractVRDevice.GetCurrentDeviceType())
					{
						case Assets.Scripts.VR.AbstractVRDevice.VRDeviceType.OpenVR:
							// The OpenVR prefab is loaded from the SteamVR folder rather than from
							// the platform resources folder.
							path = "SteamVR/" + PathToSteamVRControllerPrefab;
							break;
						case Assets.Scripts.VR.AbstractVRDevice.VRDeviceType.Oculus:
						// Oculus and any other device type share the Oculus Touch prefab.
						default:
							path = AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + PathToOculusTouchPrefab;
							break;
					}
				}
				
				
			}
			else if (KTInputManager.Instance.CurrentControlType == ControlType.Touch)
			{
				//Do nothing!
				return;
			}
			else //Default to Gamepad for anything else (SteamController, RazerHydra, etc.)
			{
				// Gamepad and every unlisted control type land here, and IsVRMode chooses between
				// the VR and non-VR gamepad prefabs.
				if (AbstractPlatformUtil.Instance.IsVRMode())
				{
					path = AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + PathToGamepadPrefab;
				}
				else
				{
					path = AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + PathToGamepadNonVRPrefab;
				}
			}
		}
		logger.DebugFormat("Prefab override: InputBased: {0}, CurrentControlType: {1}, Path: \"{2}\"", InputBasedOverride, KTInputManager.Instance.CurrentControlType, path);

		if (string.IsNullOrEmpty(path))
		{
			logger.ErrorFormat("Prefab override failed because there is no path specified for this config: InputBased: InputBased: {0}, CurrentControlType: {1}", InputBasedOverride, KTInputManager.Instance.CurrentControlType);
			return;
		}

		// Resources.Load returns null when no GameObject is at the path, which is logged and stops
		// the override.
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null)
		{
			logger.ErrorFormat("Prefab override failed because there is no prefab at the path specified for this config: InputBased: InputBased: {0}, CurrentControlType: {1}, Path: {2}", InputBasedOverride, KTInputManager.Instance.CurrentControlType, path);
			return;
		}

		prefabInstance = Instantiate(prefab);

		if (prefabInstance == null)
		{
			logger.ErrorFormat("Prefab override failed to instantiate prefab at the path specified for this config: InputBased: InputBased: {0}, CurrentControlType: {1}, Path: {2}", InputBasedOverride, KTInputManager.Instance.CurrentControlType, path);
			return;
		}

		// Assigning the parent keeps the world pose, so scale, rotation and position are reset
		// afterwards to place the instance at this object's origin with unit scale.
		prefabInstance.transform.parent = transform;
		prefabInstance.transform.localScale = Vector3.one;
		prefabInstance.transform.localRotation = Quaternion.identity;
		prefabInstance.transform.localPosition = Vector3.zero;
	}

}
