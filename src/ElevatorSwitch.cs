/*
 * Connects a toggle switch to the gameplay room override. On platforms that support the elevator,
 * switching on sets the override to the loaded elevator room prefab and switching off clears it,
 * with an LED pair showing the state. On other platforms the object deactivates itself.
 */
using System;

using UnityEngine;

public class ElevatorSwitch : MonoBehaviour
{
  public ToggleSwitch Switch;

  public GameObject ElevatorRoom;

  public GameObject LEDOff;

  public GameObject LEDOn;

  void Start()
  {
    if (Assets.Scripts.Platform.AbstractPlatformUtil.Instance.IsElevatorSupported())
    {
      gameObject.SetActive(true);

      Switch.GetComponent<Selectable>().SelectableArea.ActivateSelectableArea();
      // The initial state follows whether any override is already set, so the switch and LED show
      // the current choice.
      Switch.SetInitialState(GameplayState.GameplayRoomPrefabOverride != null);
      SetLED(GameplayState.GameplayRoomPrefabOverride != null);
      Switch.OnToggle += OnToggle;

      ElevatorRoom = Resources.Load<GameObject>("Elevator/Prefabs/ElevatorRoom/ElevatorBombRoom");
    }
    else
    {
      gameObject.SetActive(false);
    }
  }

  public Boolean On()
  {
    return Switch.ToggleState;
  }

  private void OnToggle(Boolean toggleState)
  {
    if (toggleState)
    {
      GameplayState.GameplayRoomPrefabOverride = ElevatorRoom;
    }
    else
    {
      GameplayState.GameplayRoomPrefabOverride = null;
    }
    SetLED(toggleState);
  }

  protected void SetLED(Boolean state)
  {
    if (state)
    {
      LEDOn.SetActive(true);
      LEDOff.SetActive(false);
    }
    else
    {
      LEDOn.SetActive(false);
      LEDOff.SetActive(true);
    }
  }
}
