/*
 * Base MonoBehaviour for one input scheme. Subclasses must answer the three abstract queries, and
 * the other hooks do nothing or return false unless overridden. IsInteractionAllowed changes only
 * through EnableInteraction, DisableInteraction or a subclass.
 */
using Assets.Scripts.Input;
using log4net;
using UnityEngine;

public abstract class AbstractControls : MonoBehaviour
{
    public bool IsInteractionAllowed { get; protected set; }

    public enum ControlsMode
    {
        Normal,
        Menu
    }

    public abstract void ResetRotation();
    public abstract bool ShouldPushFloatingHoldablesBackFromCamera();
    public abstract bool HighlightOnInteraction();

    public virtual void ClearSelection()
    {
        
    }

    public virtual void SetControlsMode(ControlsMode mode)
    {

    }

    public virtual void DisableInteraction()
    {
        IsInteractionAllowed = false;
    }

    public virtual void EnableInteraction()
    {
        IsInteractionAllowed = true;
    }

    public virtual bool MenuActionPressed()
    {
        return false;
    }
}
