/*
 * Connects InteractiveManualControls to the second screen. Start hands it SecondScreenManager's
 * selectable manager and interactive manual along with the current second-screen input devices,
 * and SetDevices swaps in a new device list later. Update re-enables or disables the controls
 * every frame, so they work only in InteractiveManual mode.
 */
using System.Collections.Generic;

using UnityEngine;

using log4net;
using InControl;
using Assets.Scripts.Settings;

public class SecondScreenControls : MonoBehaviour
{
    protected static ILog logger = LogManager.GetLogger("Input");

    public InteractiveManualControls InteractiveManualControls;

    void Start()
    {
        this.InteractiveManualControls.SelectableManager = SecondScreenManager.Instance.SelectableManager;
        this.InteractiveManualControls.SetInteractiveManual(SecondScreenManager.Instance.InteractiveManualSecondScreen.InteractiveManual);
        this.InteractiveManualControls.ReplaceWithNewDevices(KTInputManager.CurrentSecondScreenDevices);

    }

    public void SetDevices(List<InputDevice> devices)
    {
        this.InteractiveManualControls.ReplaceWithNewDevices(devices);
    }

    void Update()
    {
        if (SecondScreenManager.Instance.CurrentMode == SecondScreenManager.SecondScreenModeEnum.InteractiveManual)
        {
            InteractiveManualControls.enabled = true;

        }
        else
        {
            InteractiveManualControls.enabled = false;
        }
    }
}
