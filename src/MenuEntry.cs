/*
 * Provides the line items a MenuPage lays out and navigates: a Selectable with localized text, a
 * hidden flag and three layout hooks. GetSelectableCount sets a row's width in the page grid,
 * GetSelectables fills that row, and GetHeight sets its vertical slot. The plain entry is one cell
 * 0.025 tall. The current-profile entry exposes its inner change button, follows user changes and
 * hides itself with no user. The plus-minus entry is two cells, minus then plus, 0.045 tall.
 */
using System.Collections.Generic;
using Assets.Scripts.Input;
using BombGame;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// A single line item in a menu page.
/// </summary>
public class MenuEntry : Selectable
{
    public TMPro.TextMeshPro EntryText;
    public GameObject Underline;
    /// <summary>
    /// Read by MenuPage layout; hidden entries are deactivated and get no grid row.
    /// </summary>
    public bool IsHidden;
    [SerializeField]
    private Color mobileTextColor;

    #region Unity Lifecycle
    private void Start()
    {
        // Touch controls get mobileTextColor on the text; any other control type removes the
        // Underline object instead.
        if (KTInputManager.Instance.CurrentControlType == ControlType.Touch)
        {
            if (EntryText != null)
            {
                EntryText.color = mobileTextColor;
            }
        }
        else if (Underline != null)
        {
            Destroy(Underline);
        }
    }
    #endregion

    #region Selectable Implementation

    [ContextMenu("Push Left")]
    protected override void HandleLeftPush()
    {
        // Left and right handlers are optional; the sound plays only when one ran and needs an
        // AudioSource on this GameObject.
        if (OnLeft != null)
        {
            OnLeft();
            GetComponent<AudioSource>().Play();
        }
    }

    [ContextMenu("Push Right")]
    protected override void HandleRightPush()
    {
        if (OnRight != null)
        {
            OnRight();
            GetComponent<AudioSource>().Play();
        }
    }
    #endregion

    #region Methods
    public void SetTerm(string term, string localizedText = null)
    {
        // A null term shows localizedText as it is; with a term, localizedText is ignored.
        if (term == null)
        {
            SetLocalizedText(localizedText);
        }
        else
        {
            Localization.SetTerm(term, EntryText.gameObject);
        }
    }

    public void SetLocalizedText(string text)
    {
        EntryText.text = text;
    }

    public override bool HandleDirection(Direction direction)
    {
        // Base direction handling runs first, then left or right pushes reach their handlers; the
        // result is false in every case.
        base.HandleDirection(direction);
        if (direction == Direction.Left)
        {
            HandleLeftPush();
        }
        if (direction == Direction.Right)
        {
            HandleRightPush();
        }
        return false;
    }

    // Does this entry have selectable child(ren)?
    public virtual int GetSelectableCount()
    {
        // This must match how many items GetSelectables returns, since MenuPage sizes grid rows
        // from this count and then fills them from GetSelectables.
        return 1;
    }

    public virtual List<Selectable> GetSelectables()
    {
        List<Selectable> selectables = new List<Selectable>();
        selectables.Add(GetComponent<Selectable>());
        return selectables;
    }

    // by default return the height of text field
    public virtual float GetHeight()
    {
        // Height is in the same units as positions; MenuPage spends half of it above the entry's
        // centre and half below.
        return 0.025f;
    }
    #endregion
}


public class MenuEntryCurrentProfile : MenuEntry
{
    public MenuEntry ChangeProfileEntry;
    public TMPro.TextMeshPro ProfileName;
    public MeshRenderer ProfilePic;

    #region Unity Lifecycle
    private void Awake()
    {
        // These static events are unsubscribed in OnDestroy so they stop calling a destroyed
        // entry.
        Assets.Scripts.UserManagement.UserManager.OnUserChanged += HandleChangeUser;
        Assets.Scripts.UserManagement.UserManager.OnUserPropertiesChanged += HandleChangeUser;
        // Runs once at start with the current user, or with null when no UserManager instance
        // exists.
        if (Assets.Scripts.UserManagement.UserManager.Instance != null)
        {
            HandleChangeUser(Assets.Scripts.UserManagement.UserManager.Instance.CurrentUser);
        }
        else
        {
            HandleChangeUser(null);
        }
    }

    private void OnDestroy()
    {
        Assets.Scripts.UserManagement.UserManager.OnUserChanged -= HandleChangeUser;
        Assets.Scripts.UserManagement.UserManager.OnUserPropertiesChanged -= HandleChangeUser;
    }
    #endregion

    public void HandleChangeUser(Assets.Scripts.UserManagement.User user)
    {
        if (user == null)
        {
            // No user: name and picture are cleared and the whole entry is deactivated.
            ProfileName.text = string.Empty;
            ProfilePic.material.mainTexture = null;
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            ProfileName.text = user.Name;
            if (user.ProfilePic != null)
            {
                ProfilePic.gameObject.SetActive(true);
                ProfilePic.material.mainTexture = user.ProfilePic;
            }
            else
            {
                // Without a picture the previous texture is cleared and the picture is hidden.
                ProfilePic.material.mainTexture = null;
                ProfilePic.gameObject.SetActive(false);
            }
        }
    }

    public override List<Selectable> GetSelectables()
    {
        // Exposes the inner ChangeProfileEntry instead of itself, while the count stays at the
        // base value of 1.
        List<Selectable> selectables = new List<Selectable>();
        selectables.Add(ChangeProfileEntry);
        return selectables;
    }

    public override float GetHeight()
    {
        // 0.055, taller than a plain 0.025 entry, to fit the name and picture.
        return 0.055f;
    }
}


public class MenuEntryPlusMinus : MenuEntry
{
    public MenuEntry MinusEntry;
    public TMPro.TextMeshPro Label;
    public TMPro.TextMeshPro Value;
    public MenuEntry PlusEntry;

    // plus/minus entries have 2 children
    public override int GetSelectableCount()
    {
        // Two cells laid out minus then plus, matching GetSelectables below.
        return 2;
    }

    public override List<Selectable> GetSelectables()
    {
        List<Selectable> selectables = new List<Selectable>();
        selectables.Add(MinusEntry);
        selectables.Add(PlusEntry);
        return selectables;
    }

    // plus/minus entries take up a bit more space than normal entries
    public override float GetHeight()
    {
        return 0.045f;
    }
}
