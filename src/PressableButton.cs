using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DarkTonic.MasterAudio;


/// <summary>
/// Represents a button (Simon Says) that can be pressed and held.
/// The button can trigger an animation which is represented by a corresponding bool flag on the Animator.
/// Has designated color support, which will change both the colors and the top of the button texture.
/// </summary>
public class PressableButton : InteractiveObject
{
    public TextMeshPro text;
    public IParent parentComponent;
    public Animator Animator;

    public Color LightTextColor = Color.white;
    public Color DarkTextColor = Color.black;
    #region Color Info

    /// <summary>
    /// GameObject reference to the red texture
    /// </summary>
    public GameObject Button_Top_Red;
    /// <summary>
    /// GameObject reference to the green texture
    /// </summary>
    public GameObject Button_Top_Green;
    /// <summary>
    /// GameObject reference to the white texture
    /// </summary>
    public GameObject Button_Top_White;
    /// <summary>
    /// GameObject reference to the blue texture
    /// </summary>
    public GameObject Button_Top_Blue;
    /// <summary>
    /// GameObject reference to the yellow texture
    /// </summary>
    public GameObject Button_Top_Yellow;

    #endregion

    protected Dictionary<BombGame.ButtonColor, Color> textColorMap;

    void Awake()
    {
        // Green has no entry, so SetColor(green) throws KeyNotFoundException on the lookup before
        // any texture is touched.
        textColorMap = new Dictionary<BombGame.ButtonColor, Color>()
        {
            { BombGame.ButtonColor.blue, LightTextColor },
            { BombGame.ButtonColor.white, DarkTextColor },
            { BombGame.ButtonColor.red, LightTextColor },
            { BombGame.ButtonColor.yellow, DarkTextColor }
        };
    }

    /// <summary>
    /// Inherited MonoBehaviour function
    /// </summary>
    void Start()
    {
        Animator = GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// Cancels any pending completion call so it does not run after the button is gone.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke("InvokeOnInteractComplete");
    }

    /// <summary>
    /// Set the designated color to be one of the Simon Says color options
    /// </summary>
    /// <param name="buttonColor"></param>
    public void SetColor(BombGame.ButtonColor buttonColor)
    {
        Color textColor = textColorMap[buttonColor];
        this.text.color = textColor;
        // If LightTextColor and DarkTextColor are set to the same colour, every button takes the
        // light branch.
        if (textColor == LightTextColor)
        {
            this.text.GetComponent<HideOnLightsChange>().enabled = true;
        }
        else
        {
            this.text.GetComponent<HideOnLightsChange>().enabled = false;
        }

        // Disable all of the texture GameObjects
        Button_Top_Red.SetActive(false);
        Button_Top_Green.SetActive(false);
        Button_Top_White.SetActive(false);
        Button_Top_Blue.SetActive(false);
        Button_Top_Yellow.SetActive(false);

        switch (buttonColor)
        {
            case BombGame.ButtonColor.red:
                Button_Top_Red.SetActive(true);
                break;
            case BombGame.ButtonColor.white:
                Button_Top_White.SetActive(true);
                break;
            case BombGame.ButtonColor.blue:
                Button_Top_Blue.SetActive(true);
                break;
            case BombGame.ButtonColor.yellow:
                Button_Top_Yellow.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// TMPro enabled class
    /// </summary>
    /// <param name="term"></param>
    public void SetTerm(string term)
    {
        Localization.SetTerm(term, this.text.gameObject);
    }

    /// <summary>
    /// Derived class function (RolloverObject - 2d colliders)
    /// </summary>
    public override void Interact()
    {
        // Press runs the animation, the sound and the parent's hold, in that order.
        base.Interact();

        // Set off the animator bool.
        if (Animator != null)
        {
            Animator.SetTrigger("WasPressed");
            Animator.SetBool("Pressed", true);

            // Need to wait for the button animation to complete before invokign done!
            Invoke("InvokeOnInteractComplete", 1f);
        }
        else
        {
            // Without an animator, completion is reported at once.
            InvokeOnInteractComplete();
        }
        MasterAudio.PlaySound3DFollowTransformAndForget("bb-press-in", transform);

        // Set the component model status
        parentComponent.OnHold();
    }
    /// <summary>
    /// Base class uses collider state to poll for if the button has been released
    /// while inside the 2D collider.
    /// Derived class function (RolloverObject - 2d colliders)
    /// </summary>
    public override void InteractEnded()
    {
        // Release is only reported to the parent for a press that is still active, so OnHold and
        // OnRelease stay paired.
        if (isInteracting)
        {
            parentComponent.OnRelease();
            if (Animator != null)
            {
                Animator.SetBool("Pressed", false);
                CancelInvoke("InvokeOnInteractComplete");
            }
            MasterAudio.PlaySound3DFollowTransformAndForget("bb-press-release", transform);
        }

        base.InteractEnded();
    }

    /// <summary>
    /// Receives hold and release from a PressableButton; parentComponent must be set before the
    /// first press.
    /// </summary>
    public interface IParent
    {
        void OnHold();
        void OnRelease();
    }
}
