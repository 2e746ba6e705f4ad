using Assets.Scripts.Settings;
using Assets.Scripts.VR;
using UnityEngine;

/// <summary>
/// What the monitor shows while the defuser wears the headset: a logo, the manual for the experts
/// to browse with their own pads, or the headset's view.
/// </summary>
public class SecondScreenManager : MonoBehaviour
{
	public enum SecondScreenModeEnum
	{
		StaticLogo,
		InteractiveManual,
		MirroredVR
	}

	public static SecondScreenManager Instance { get; protected set; }

	/// <summary>
	/// The selection in the second-screen manual, separate from the player's.
	/// </summary>
	public SelectableManager SelectableManager;

	public InGameManual InteractiveManualSecondScreen;
	public SecondScreenControls SecondScreenControls;
	public GameObject StaticLogo;

	public SecondScreenModeEnum CurrentMode { get; protected set; }

	protected void Awake()
	{
		Instance = this;
	}

	protected void Start()
	{
		InteractiveManualSecondScreen.InteractiveManual.SelectableManager = SelectableManager;
		SwitchMode(PlayerSettingsManager.Instance.PlayerSettings.SecondScreenMode);
	}

	public void SwitchMode(SecondScreenModeEnum mode)
	{
		CurrentMode = mode;
		StaticLogo.SetActive(mode == SecondScreenModeEnum.StaticLogo);
		InteractiveManualSecondScreen.gameObject.SetActive(mode == SecondScreenModeEnum.InteractiveManual);
		AbstractVRDevice.Instance.SetMirrorDisplay(mode == SecondScreenModeEnum.MirroredVR);
	}
}
