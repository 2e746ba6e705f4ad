/*
 * Rotates the Knob transform between two set Euler poses based on the base class's Interacted
 * flag. An interaction snaps it to OnRotation, and a reset returns it to OffRotation.
 */
using UnityEngine;

public class KnobRhythmSubComponent : RhythmSubComponent
{
    public Vector3 OnRotation;
    public Vector3 OffRotation;

    public Transform Knob;

    public bool On
    {
        set
        {
            if(value)
            {
                Knob.localRotation = Quaternion.Euler(OnRotation);
            }
            else
            {
                Knob.localRotation = Quaternion.Euler(OffRotation);
            }
        }
    }
    /// <summary>
    /// The knob is set off directly because interacted already starts false, so setting Interacted
    /// to false would not reach HandleReset.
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
