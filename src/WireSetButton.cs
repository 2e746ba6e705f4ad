/*
 * A screen button for one SnippableWire: it follows the wire's TouchUIAnchor and calls
 * InteractFromUI on click. RefreshState only ever hides the button, when the wire is missing,
 * inactive or snipped, so showing it is left to WireSetUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class WireSetButton : MonoBehaviour {

    protected Button button;
    protected SnippableWire wire;
    protected UIFollowWorldSpace follow;

    void Awake()
    {
        // The follower is created here, so Configure works only after Awake has run.
        follow = gameObject.AddComponent<UIFollowWorldSpace>();
        button = GetComponent<Button>();
        button.onClick.AddListener(OnInteract);
    }

    public void Configure(SnippableWire wire)
    {
        this.wire = wire;
        if (wire != null)
        {
            follow.TransformToFollow = wire.TouchUIAnchor;
        }
        else
        {
            follow.TransformToFollow = null;
        }
        RefreshState();
    }

    protected void OnInteract()
    {
        if (wire != null)
        {
            wire.InteractFromUI();
            RefreshState();
        }
    }

    protected void RefreshState()
    {
        if (wire == null || !wire.gameObject.activeSelf || wire.Snipped)
        {
            gameObject.SetActive(false);
        }
    }
}
