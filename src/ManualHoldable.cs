/*
 * Wires the manual's selectable so that interacting opens the cover and types the title, and
 * letting go closes the cover and cancels the typing. Awake also chooses the child buttons: View
 * and Share in one row of two where PDF sharing is supported, otherwise a single View Manual
 * button. The Selectable, FloatingHoldable and Animator are all fetched from this same object.
 */
using UnityEngine;

public class ManualHoldable : MonoBehaviour
{
    public Selectable ViewButton;
    public Selectable ShareButton;
    public Selectable ViewManualButton;

    public float CoverOpenTime = 0.3f;

    public TypewrittenText Title;

    void Awake()
    {
        GetComponent<Selectable>().OnInteract += OpenCover;
        GetComponent<FloatingHoldable>().OnLetGo += CloseCover;

        Selectable subSelectable = GetComponent<Selectable>();
        if (Assets.Scripts.Platform.AbstractPlatformUtil.Instance.IsManualPDFSharingSupported())
        {
            ViewButton.gameObject.SetActive(true);
            ShareButton.gameObject.SetActive(true);
            ViewManualButton.gameObject.SetActive(false);

            subSelectable.ChildRowLength = 2;
            subSelectable.Children = new Selectable[] { ViewButton, ShareButton };

            // The View buttons enter the in-game manual through the setup state, and Share hands
            // off to ManualSharingUtil. These handlers return false, whereas OpenCover returns
            // true.
            ViewButton.OnInteract += () => { SceneManager.Instance.SetupState.EnterInGameManual(); return false; };
            ShareButton.OnInteract += () => { ManualSharingUtil.CallNativeShareForManualPDF(); return false; };
        }
        else
        {
            ViewButton.gameObject.SetActive(false);
            ShareButton.gameObject.SetActive(false);
            ViewManualButton.gameObject.SetActive(true);
            
            subSelectable.ChildRowLength = 1;
            subSelectable.Children = new Selectable[] { ViewManualButton };

            ViewManualButton.OnInteract += () => { SceneManager.Instance.SetupState.EnterInGameManual(); return false; };
        }
    }

    public bool OpenCover()
    {
        // "IsOpen" is the Animator parameter that CloseCover sets back to false.
        GetComponent<Animator>().SetBool("IsOpen", true);

        Title.TypeText(CoverOpenTime);

        return true;
    }

    public void CloseCover()
    {
        Title.Cancel();

        GetComponent<Animator>().SetBool("IsOpen", false);
    }

    protected void HideContents()
    {
    }
}
