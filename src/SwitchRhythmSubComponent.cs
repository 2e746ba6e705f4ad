/*
 * Rotates the Switch transform between two set Euler poses based on the base class's Interacted
 * flag. An interaction flips it to OnRotation, and a reset returns it to OffRotation.
 */
using UnityEngine;

public class SwitchRhythmSubComponent : RhythmSubComponent
{
    public Vector3 OnRotation;
    public Vector3 OffRotation;

    public Transform Switch;

    public bool On
    {
        set
        {
            if (value)
            {
                Switch.localRotation = Quaternion.Euler(OnRotation);
            }
            else
            {
                Switch.localRotation = Quaternion.Euler(OffRotation);
            }
        }
    }
    /// <summary>
    /// Set off directly because interacted already starts false, so setting Interacted to false
    /// would not call HandleReset.
    /// </summary>
    protected virtual void Awake()
    {
        On = false;
    }

    protected override void HandleInteraction()
    {
        On = true;
    }
    protected override void HandleReset()
    {
        On = false;
    }
}
