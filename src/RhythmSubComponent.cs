using UnityEngine;

/// <summary>
/// Base for parts of the rhythm machine; subclasses show the done and reset states.
/// </summary>
public class RhythmSubComponent : MonoBehaviour
{
    /// <summary>
    /// Whether or not the component can be removed from the RhythmMachine.
    /// </summary>
    public bool Removable = false;

    /// <summary>
    /// Whether or not the sub component has been interacted with. (Whether they completed it.)
    /// </summary>
    public bool Interacted
    {
        get
        {
            return interacted;
        }
        // The hooks run only when the value changes, so setting the same value twice does nothing.
        set
        {
            if (value != interacted)
            {
                interacted = value;
                if (interacted)
                {
                    HandleInteraction();
                }
                else
                {
                    HandleReset();
                }
            }
        }
    }

    protected bool interacted;

    protected virtual void HandleInteraction()
    {
    }
    protected virtual void HandleReset()
    {
    }

    /// <summary>
    /// Keys into SubComponentMachine's map; None is the empty slot shown when no part is loaded.
    /// </summary>
    public enum SubComponentType
    {
        None,
        StartButton,
        WarmUpButton1,
        WarmUpButton2,
        Wire,
        Fuse,
        Switch,
        Knob
    }
}
