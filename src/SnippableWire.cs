using Assets.Scripts.Input;
using Assets.Scripts.Services;
using BombGame;
using DarkTonic.MasterAudio;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// One wire on a module; picks a single colour model and reports its snip to the parent and
/// listeners.
/// </summary>
public class SnippableWire : InteractiveObject
{
    public delegate void WireSnippedDel(SnippableWire wire);
    public WireSnippedDel OnSnippedEvent;

    protected static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(SnippableWire));

    #region "Variables"
    //the different models this wire has (one per wire color)
    public GameObject WireBlack;
    public GameObject WireBlue;
    public GameObject WireRed;
    public GameObject WireWhite;
    public GameObject WireYellow;

    //the color when it is snipped (one per wire color)
    public GameObject WireSnippedBlack;
    public GameObject WireSnippedBlue;
    public GameObject WireSnippedRed;
    public GameObject WireSnippedWhite;
    public GameObject WireSnippedYellow;

    //parent wire component
    public IWireParent ParentComponent;
    public int WireIndex;

    //whether we should interact
    public bool Interactive = true;
    protected Selectable selectable;

    //touch version variables
    private bool onlyInteractFromUI = false;
    private bool shouldInteract = true;
    public Transform TouchUIAnchor;

    protected bool snipped = false;
    //the color of this wire
    protected WireColor color;

    //ensures ordering of the wires to destroy all colors but this one
    protected bool hasColorBeenSet = false;
    #endregion

    private void Awake()
    {
        //check to see if we are running on touch - if so, we will disable the physical interaction and enable one just from the UI
        if (KTInputManager.Instance.CurrentControlType == ControlType.Touch)
        {
            // On touch, snipping works only through InteractFromUI.
            var selectable = GetComponent<Selectable>();
            selectable.enabled = false;

            shouldInteract = false; //this boolean will make sure the other interactions fail
            onlyInteractFromUI = true; //make sure the UI for this wire won't go away
        }
    }

    public bool Snipped
    {
        get
        {
            return snipped;
        }
        set
        {
            // Setting the same value twice does nothing, so the parent and listeners are told
            // about a snip only once.
            if (value != snipped)
            {
                snipped = value;

                if (snipped)
                {
                    if (ParentComponent != null)
                    {
                        ParentComponent.WireSnipped(WireIndex);
                    }

                    if (OnSnippedEvent != null)
                    {
                        OnSnippedEvent(this);
                    }
                }
            }
        }
    }
    #region "Color"
    public void SetRandomColor()
    {
        int possibleValues = 5;
        // Random.value can be 1, which would give 5, one past the five colours.
        int colorNum = (int)(UnityEngine.Random.value * possibleValues);
        //Should never happen, but just in case
        if (colorNum == possibleValues) colorNum--;
        SetColor((WireColor)colorNum);
    }

    public void SetColor(WireColor newColor)
    {
        if (hasColorBeenSet)
        {
            logger.Error("Tried to set wire color, but color has already been set (and thus other colors have already been destroyed).");
            return;
        }

        color = newColor;

        // Destroys the whole parent of each unused model, snipped variant included if it shares
        // that parent.
        if (color != WireColor.black)
            Destroy(WireBlack.transform.parent.gameObject);
        if (color != WireColor.blue)
            Destroy(WireBlue.transform.parent.gameObject);
        if (color != WireColor.red)
            Destroy(WireRed.transform.parent.gameObject);
        if (color != WireColor.white)
            Destroy(WireWhite.transform.parent.gameObject);
        if (color != WireColor.yellow)
            Destroy(WireYellow.transform.parent.gameObject);

        hasColorBeenSet = true;

        // Needs the chosen colour's models still alive; only the unused ones were destroyed.
        RefreshModel();
    }

    protected void RefreshModel()
    {
        // With shouldInteract false the highlight is cleared so the wire cannot be highlighted
        // physically.
        selectable = GetComponent<Selectable>();

        switch (color)
        {
            case WireColor.black:
                WireBlack.SetActive(!snipped);
                WireSnippedBlack.SetActive(snipped);
                if (snipped)
                    selectable.Highlight = (shouldInteract) ? WireSnippedBlack.GetComponent<Highlightable>() : null;
                else
                    selectable.Highlight = (shouldInteract) ? WireBlack.GetComponent<Highlightable>() : null;
                break;

            case WireColor.blue:
                WireBlue.SetActive(!snipped);
                WireSnippedBlue.SetActive(snipped);
                if (snipped)
                    selectable.Highlight = (shouldInteract) ? WireSnippedBlue.GetComponent<Highlightable>() : null;
                else
                    selectable.Highlight = (shouldInteract) ? WireBlue.GetComponent<Highlightable>() : null;
                break;

            case WireColor.red:
                WireRed.SetActive(!snipped);
                WireSnippedRed.SetActive(snipped);
                if (snipped)
                    selectable.Highlight = (shouldInteract) ? WireSnippedRed.GetComponent<Highlightable>() : null;
                else
                    selectable.Highlight = (shouldInteract) ? WireRed.GetComponent<Highlightable>() : null;
                break;

            case WireColor.white:
                WireWhite.SetActive(!snipped);
                WireSnippedWhite.SetActive(snipped);
                if (snipped)
                    selectable.Highlight = (shouldInteract) ? WireSnippedWhite.GetComponent<Highlightable>() : null;
                else
                    selectable.Highlight = (shouldInteract) ? WireWhite.GetComponent<Highlightable>() : null;
                break;

            case WireColor.yellow:
                WireYellow.SetActive(!snipped);
                WireSnippedYellow.SetActive(snipped);
                if (snipped)
                    selectable.Highlight = (shouldInteract) ? WireSnippedYellow.GetComponent<Highlightable>() : null;
                else
                    selectable.Highlight = (shouldInteract) ? WireYellow.GetComponent<Highlightable>() : null;
                break;
        }
    }

    public WireColor GetColor()
    {
        return color;
    }

    #endregion

    [ContextMenu("Snip")]
    public override void Interact()
    {
        if (!shouldInteract)
        {
            return;
        }

        base.Interact();

        if (this.Interactive && !Snipped)
        {
            //turn off the highlight when we interact
            if (GetComponent<Selectable>().Highlight != null)
            {
                GetComponent<Selectable>().Highlight.Off();
            }

            // Setter notifies the parent before the model is refreshed.
            Snipped = true;
            RefreshModel();

            //re-enable the highlight if it isn't null
            if (GetComponent<Selectable>().Highlight != null && !this.onlyInteractFromUI)
            {
                GetComponent<Selectable>().Highlight.On(Highlightable.HighlightTypeEnum.Interaction);
            }

            KTInputManager.Instance.AddInteractionPunch(transform.position, AbstractHapticUtil.HapticType.WireSnip, 1f, 0.75f, 0.3f);
            MasterAudio.PlaySound3DFollowTransformAndForget("snip", transform);
            // Runs only on a successful snip, not when the wire is already snipped or not
            // interactive.
            InvokeOnInteractComplete();
        }
    }

    //allows the UI call it from the touch screen
    public void InteractFromUI()
    {
        //enable it to interact
        shouldInteract = true;
        //make the snip happen
        Interact();
        //disable it again after the interaction is over
        shouldInteract = false;
    }
  
}
