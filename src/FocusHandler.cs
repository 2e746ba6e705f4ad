/*
 * Declares platform and input-device combinations, plus an interface for objects with focus
 * callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public enum ControlsMockEnum {
    AndroidSamsungGamepad,
    AndroidGaze,
    AndroidDaydream,
    AndroidOculusGo,
    AndroidOculusQuest,
    AndroidGearVRThreeDOF,
    PCGamepad,
    PCGamepadNonVR,
    PCMouse,
    PCMouseOSX,
    PCSteamVR,
    PCOculusTouch,
    PS4Gamepad,
    SwitchGamepad,
    XboxOneGamepad,
}

/// <summary>
/// Implementers supply paired callbacks for gaining and losing focus.
/// </summary>
public interface IFocusable {
    void Focused();
    void Defocused();
}
