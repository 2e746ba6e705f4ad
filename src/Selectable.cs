/*
 * Represents one node in a tree of selectable game objects. Each node lists its Children in a flat
 * array, which Init lays out as a grid of ChildRowLength columns, and keeps its Parent so that
 * navigation, cancel and area switching can walk up the tree. Directional input is resolved among
 * a node's siblings through the parent's grid, either row by row or by a nearest-cell search.
 * Highlighting is reference counted and is also driven by selection, while interaction, analog and
 * direction input go first to an InteractiveObject on the same game object. SelectableArea trigger
 * colliders are created on demand, switched on for the level being drilled into and switched off
 * for the levels being left.
 */
using System.Collections.Generic;

using DarkTonic.MasterAudio;

using log4net;

using Assets.Scripts.Input;

using UnityEngine;

using BombGame;

public class Selectable : MonoBehaviour
{
    public delegate bool OnCancelHandler();
    public delegate void OnDeselectHandler(Selectable newSelectable);
    public delegate bool OnInteractHandler();

    public Selectable Parent;                                     // Null when this is a top level entity.
    public Selectable[] Children;                                 // Null when empty.

    public Selectable LastSelectedChild { get; set; }     // The last child that was selected.  If null, use GetDefaultChild
    /// <summary>
    /// When set, both sibling searches return null, so directional moves from this node go nowhere.
    /// </summary>
    public bool IsPassThrough;

    /// <summary>
    /// Read on the parent: when set, children navigate with GetSelectableByRow instead of
    /// GetNearestSelectable.
    /// </summary>
    public bool UseRowBasedChildSelection;
    /// <summary>
    /// Zero makes Init skip layout, and GetChild rejects every cell, since cX must be below this
    /// value.
    /// </summary>
    public int ChildRowLength;                                    // If using row based selection, how many columns we have.

    /// <summary>
    /// Both wrap flags are read on the parent and only by GetNearestSelectable; GetSelectableByRow
    /// never wraps.
    /// </summary>
    public bool AllowSelectionWrapX;                              // Allowed to scroll right off onto next row.
    public bool AllowSelectionWrapY;                              // Allowed to scroll up off of onto the next collumn.

    public int x;                                                 // This Selectable's position in parent's children array.
    public int y;                                                 // If there are no parents, this should be 0, 0.

    public Highlightable Highlight;                               // Can be null.
    public Vector3 HighlightScale = Vector3.zero;
    public bool StickyGaze = true;                                // If true, prevents gaze from counting as deselect.
    public bool ForceSelectionHighlight;
    public bool ForceInteractionHighlight;
    public bool FocusOnInteraction; // Should the rotator focus on this game object when it is interacted with?
    public float FocusDistance;     // The distance the rotator will focus this element
    public float TouchFocusDistance;// The distance the rotator will focus this element if we're in touch mode

    public SelectableArea SelectableArea = null;
    public System.Action OnSelect;                                // Invoked when this object is selected
    public Selectable.OnDeselectHandler OnDeselect;               // Invoked when this object is deselected
    public Selectable.OnCancelHandler OnCancel;
    public Selectable.OnInteractHandler OnInteract;               // Invoked when this object is interacted with. Must return true if it handled it.
    public System.Action OnHighlight;
    public System.Action OnHighlightEnded;
    public System.Action OnFocus;
    public System.Action OnDefocus;
    public System.Action OnLeft;
    public System.Action OnRight;

    [Tooltip("Whether to show the scanline effect.")]
    public bool ShowTouchInteractionHint = true;

    /// <summary>
    /// Index of the child GetDefaultChild prefers; an index out of range or pointing at a null slot
    /// falls back to the first non-null child.
    /// </summary>
    public int DefaultSelectableIndex;
    public bool HasInteractEnded;

    // Crosshair colliders for when we're looking at this selectable
    public BoxCollider[] AdditionalCrosshairColliders;

    // Track how many highlight requests have been made for this Selectable
    protected int highlightCount = 0;

    public float MinZoom;
    public float DefaultZoom;
    public List<GameObject> TouchOccluders;
    public float MaxZoom = 0.15f;

    /// <summary>
    /// CreateSelectableArea runs before Init. The back reference is filled in here only for an area
    /// assigned without its Selectable, because a freshly created area already has it.
    /// </summary>
    private void Start()
    {
        // Reset the highlights for each Selectable upon initializing
        highlightCount = 0;

        CreateSelectableArea();
        Init();
        if (SelectableArea != null && SelectableArea.Selectable == null)
        {
            SelectableArea.Selectable = this;
        }
    }

    /// <summary>
    /// Gives each child its grid cell from its array index, x = index % ChildRowLength and y =
    /// index / ChildRowLength, so the grid follows array order. It then drops LastSelectedChild if
    /// that child is no longer in Children.
    /// </summary>
    public void Init()
    {
        if (ChildRowLength == 0 || Children == null)
        {
            return;
        }

        // For right-to-left languages the horizontal layout groups below are switched to RTL, but
        // grid coordinates are still assigned in array order.
        if (Localization.IsCurrentLanguageRTL())
        {
            KTHorizontalLayoutGroup[] compLayoutGroups = GetComponentsInChildren<KTHorizontalLayoutGroup>();
            foreach(KTHorizontalLayoutGroup compLayout in compLayoutGroups)
            {
                compLayout.SetRTL();
            }
        }

        // The row count is rounded up by running one extra row. With 7 children and 3 per row, 7 /
        // 3 = 2, so rows 0 to 2 are visited and index 6 becomes (0, 2); indices 7 and 8 fail the
        // bounds check, and null slots keep their old coordinates.
        for (int i = 0; i <= Children.Length / ChildRowLength; ++i)
        {
            for (int j = 0; j < ChildRowLength; ++j)
            {
                int childIndex = i * ChildRowLength + j;
                if (childIndex < Children.Length && Children[childIndex] != null)
                {
                    Children[childIndex].y = i;
                    Children[childIndex].x = j;
                }
            }
        }

        // A remembered child that was removed from Children would otherwise still be returned by
        // GetCurrentChild.
        if (LastSelectedChild != null)
        {
            bool lastSelectedChildDidntFindChild = true;
            for (int i = 0; i < Children.Length; ++i)
            {
                if (Children[i] == LastSelectedChild)
                {
                    lastSelectedChildDidntFindChild = false;
                    break;
                }
            }

            if (lastSelectedChildDidntFindChild)
            {
                LastSelectedChild = null;
            }
        }
    }

    /// <summary>
    /// Called by SelectableArea whenever the area is switched on or off; does nothing without a
    /// Highlight.
    /// </summary>
    public void ToggleHighlightScanlineActive(bool isActive)
    {
        if (Highlight == null)
        {
            return;
        }
        if (isActive)
        {
            Highlight.ScanlineActivate(GetHighlightType());
        }
        else
        {
            Highlight.ScanlineDeactivate();
        }
    }

    /// <summary>
    /// OnHighlight and OnHighlightEnded fire only when a Highlight exists, because the early return
    /// skips them too.
    /// </summary>
    public void SetHighlight(bool on)
    {
        if (Highlight == null)
        {
            return;
        }

        if (on)
        {
            Highlight.On(GetHighlightType());
            if (OnHighlight != null)
            {
                OnHighlight();
            }
        }
        else
        {
            Highlight.Off();
            if (OnHighlightEnded != null)
            {
                OnHighlightEnded();
            }
        }
    }

    /// <summary>
    /// Priority: ForceInteractionHighlight, then ForceSelectionHighlight, then Interaction if an
    /// InteractiveObject is on this game object, otherwise Selection.
    /// </summary>
    public virtual Highlightable.HighlightTypeEnum GetHighlightType()
    {
        Highlightable.HighlightTypeEnum type;

        if (ForceInteractionHighlight)
        {
            type = Highlightable.HighlightTypeEnum.Interaction;
        }
        else
        {
            if (ForceSelectionHighlight)
            {
                type = Highlightable.HighlightTypeEnum.Selection;
            }
            else
            {
                if (GetComponent<InteractiveObject>() != null)
                {
                    type = Highlightable.HighlightTypeEnum.Interaction;
                }
                else
                {
                    type = Highlightable.HighlightTypeEnum.Selection;
                }
            }
        }

        return type;
    }


    /// <summary>
    /// Highlights the object, optionally plays the selection tick sound at this transform, then
    /// notifies OnSelect.
    /// </summary>
    public virtual void HandleSelect(bool playSound)
    {
        logger.DebugFormat("HandleSelect: {0}", name);
        SetHighlight(true);

        if (playSound)
        {
            MasterAudio.PlaySound3DAtTransformAndForget("selectiontick", transform);
        }

        if (OnSelect != null)
        {
            OnSelect();
        }
    }

    public void HandleDeselect(Selectable newSelectable = null)
    {
        logger.DebugFormat("HandleDeselect: {0} (new selectable will be {1})", name, newSelectable);
        SetHighlight(false);
        // Any interaction still running on the InteractiveObject is ended before OnDeselect runs.
        OnInteractEnded();

        if (OnDeselect != null)
        {
            OnDeselect(newSelectable);
        }
    }

    protected virtual void HandleLeftPush()
    {
        if (OnLeft != null)
        {
            OnLeft();
        }
    }

    protected virtual void HandleRightPush()
    {
        if (OnRight != null)
        {
            OnRight();
        }
    }

    /// <summary>
    /// Focuses a BombComponent on this object, starts the InteractiveObject if there is one, then
    /// asks OnInteract. The result is true unless OnInteract returns false, so an object with no
    /// handler counts as handled.
    /// </summary>
    public bool HandleInteract()
    {
        bool handled = true; //We assume the interact was completed by default. Event handlers can optionally signal otherwise.
        logger.DebugFormat("OnInteract: {0}", name);

        BombComponent selectedBombComponent = GetComponent<BombComponent>();
        if (selectedBombComponent != null)
        {
            selectedBombComponent.Focused();
            if (OnFocus != null)
            {
                OnFocus();
            }
        }

        // Handle any animations being played at this object's location.
        InteractiveObject interactive = GetComponent<InteractiveObject>();
        if (interactive != null)
        {
            // The completion event routes back to OnInteractEnded, which tells the
            // InteractiveObject that the interaction is over.
            interactive.OnInteractComplete += OnInteractiveInteractComplete;
            interactive.Interact();
        }

        if (OnInteract != null)
        {
            handled &= OnInteract();
        }

        return handled;
    }

    private void OnInteractiveInteractComplete(InteractiveObject interactive)
    {
        OnInteractEnded();
    }

    public virtual void OnInteractEnded()
    {
        InteractiveObject interactive = GetComponent<InteractiveObject>();
        if (interactive != null)
        {
            interactive.InteractEnded();

        }
    }

    public void HandleAnalog(float horizontal, float vertical)
    {
        InteractiveObject interactive = GetComponent<InteractiveObject>();
        if (interactive != null)
        {
            interactive.HandleAnalog(horizontal, vertical);
        }
    }

    /// <summary>
    /// The InteractiveObject gets the first chance. Only if it does not handle the direction do
    /// Left and Right fire OnLeft or OnRight; the return value stays false even though a callback
    /// ran, and Up or Down then do nothing here.
    /// </summary>
    public virtual bool HandleDirection(Direction direction)
    {
        bool handled = false;
        InteractiveObject interactive = GetComponent<InteractiveObject>();
        if (interactive != null)
        {
            handled = interactive.HandleDirection(direction);
        }

        if (!handled)
        {
            if (direction == Direction.Left)
            {
                HandleLeftPush();
            }
            if (direction == Direction.Right)
            {
                HandleRightPush();
            }
        }

        return handled;
    }

    /// <summary>
    /// Cancelling out of this node defocuses its parent, through an IFocusable on the parent and
    /// its OnDefocus callback, before OnCancel decides the result. With no OnCancel the cancel
    /// counts as handled.
    /// </summary>
    public bool HandleCancel()
    {
        logger.DebugFormat("HandleCancel: {0}", name);

        if (Parent != null)
        {
            IFocusable parentFocusable = Parent.GetComponent<IFocusable>();
            if (parentFocusable != null)
            {
                parentFocusable.Defocused();
            }
            if (Parent.OnDefocus != null)
            {
                Parent.OnDefocus();
            }
        }

        if (OnCancel != null)
        {
            return OnCancel();
        }

        return true;
    }

    protected static readonly float DEFAULT_FOCUS_DISTANCE = 0.52f;

    /// <summary>
    /// Zero in either field means unset. In touch mode a non-zero TouchFocusDistance wins,
    /// otherwise a non-zero FocusDistance, otherwise DEFAULT_FOCUS_DISTANCE (0.52).
    /// </summary>
    public float GetFocusDistance()
    {
        // we should have a special distance if we're in touch mode
        if (KTInputManager.Instance.CurrentControlType == ControlType.Touch && !Mathf.Approximately(TouchFocusDistance, 0.0f))
        {
            return TouchFocusDistance;
        }

        return !Mathf.Approximately(FocusDistance, 0.0f) ? FocusDistance : DEFAULT_FOCUS_DISTANCE;
    }

    /// <summary>
    /// Returns Children[DefaultSelectableIndex] when that index is in range and non-null, else the
    /// first non-null child, else null. Children must not be null here.
    /// </summary>
    public Selectable GetDefaultChild()
    {
        if (Children.Length > 0)
        {
            if (DefaultSelectableIndex >= 0 && DefaultSelectableIndex < Children.Length && Children[DefaultSelectableIndex] != null)
            {
                return Children[DefaultSelectableIndex];
            }
            else
            {
                for (int i = 0; i < Children.Length; ++i)
                {
                    if (Children[i] != null)
                    {
                        return Children[i];
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Maps a grid cell to the flat array with index = cY * ChildRowLength + cX. Rejecting cX
    /// outside 0 to ChildRowLength - 1 stops a column overflow from wrapping: with 3 per row, (3,
    /// 0) would be index 3, which is really (0, 1). Any negative cY gives a negative index and is
    /// rejected; empty slots return null.
    /// </summary>
    public Selectable GetChild(int cX, int cY)
    {
        int index = cY * ChildRowLength + cX;

        if (index >= Children.Length || index < 0 || cX >= ChildRowLength || cX < 0)
        {
            return null;
        }

        return Children[index];
    }

    /// <summary>
    /// Called on the currently selected node to find a sibling in the given direction, using the
    /// layout style set on the parent.
    /// </summary>
    public Selectable GetSelectable(Direction direction)
    {
        if (Parent != null && Parent.UseRowBasedChildSelection)
        {
            return GetSelectableByRow(direction);
        }
        else
        {
            return GetNearestSelectable(direction);
        }
    }

    /// <summary>
    /// Searches only the adjacent row or the same row and never wraps. Returns null at a top-level
    /// or pass-through node, or when nothing lies that way.
    /// </summary>
    public Selectable GetSelectableByRow(Direction direction)
    {
        if (Parent == null)
        {
            return null;
        }

        if (IsPassThrough)
        {
            return null;
        }

        switch (direction)
        {
            case Direction.Left:
                {
                    // Left and right scan outward along the same row and skip empty slots, so
                    // moving left from x = 2 checks column 1, then column 0.
                    for (int i = x - 1, lowerBound = 0; i >= lowerBound; --i)
                    {
                        Selectable child = Parent.GetChild(i, y);

                        if (child != null)
                        {
                            return child;
                        }
                    }
                    break;
                }
            case Direction.Right:
                {
                    for (int i = x + 1, upperBound = Parent.ChildRowLength - 1; i <= upperBound; ++i)
                    {
                        Selectable child = Parent.GetChild(i, y);

                        if (child != null)
                        {
                            return child;
                        }
                    }
                    break;
                }
            case Direction.Down:
                {
                    // Rows are rounded up: 7 children at 3 per row give ceil(7 / 3) = 3 rows, so y
                    // = 2 is the last row and cannot move down.
                    int numRows = Mathf.CeilToInt((float)Parent.Children.Length / Parent.ChildRowLength);
                    if (y < numRows - 1)
                    {
                        // Checks the next row at offsets 0, 1, 2 and so on from the current
                        // column, right side before left at each offset, so the nearest column
                        // holding a child is chosen.
                        for (int i = 0; i < Parent.ChildRowLength; ++i)
                        {
                            Selectable child = Parent.GetChild(x + i, y + 1);

                            if (child != null)
                            {
                                return child;
                            }
                            else
                            {
                                child = Parent.GetChild(x - i, y + 1);
                                if (child != null)
                                {
                                    return child;
                                }
                            }
                        }
                    }
                    break;
                }
            case Direction.Up:
                {
                    if (y > 0)
                    {
                        for (int i = 0; i < Parent.ChildRowLength; ++i)
                        {
                            Selectable child = Parent.GetChild(x + i, y - 1);

                            if (child != null)
                            {
                                return child;
                            }
                            else
                            {
                                child = Parent.GetChild(x - i, y - 1);
                                if (child != null)
                                {
                                    return child;
                                }
                            }
                        }
                    }
                    break;
                }
        }

        return null;
    }

    public Selectable GetNearestSelectable(Direction direction)
    {
        if (Parent == null)
        {
            return null;
        }

        if (IsPassThrough)
        {
            return null;
        }

        // The search radius is the larger of the column count and the integer row count: 7
        // children at 3 per row give max(3, 7 / 3 = 2) = 3. Max(1, ...) keeps a zero row length
        // from dividing by zero.
        int maxLength = Mathf.Max(Parent.ChildRowLength, Parent.Children.Length / Mathf.Max(1, Parent.ChildRowLength));

        // i is the sideways offset and j the distance in the direction. Because i is the outer
        // loop, every cell in a straight line is tried before any offset cell: moving right from
        // (0, 0) tries (1, 0) and (2, 0) before (1, 1).
        for (int i = 0; i < maxLength; ++i)
        {
            for (int j = 1; j < maxLength; ++j)
            {
                Selectable child = GetChildInDirection(direction, i, j);

                if (child != null)
                {
                    return child;
                }
            }
        }

        // Wrapping uses the parent's Y flag for vertical moves and its X flag for horizontal ones.
        if (Parent != null &&
            ((direction == Direction.Down || direction == Direction.Up) && Parent.AllowSelectionWrapY) ||
            ((direction == Direction.Left || direction == Direction.Right) && Parent.AllowSelectionWrapX))
        {
            for (int i = 0; i < maxLength; ++i)
            {
                // Negative j looks behind, starting at the farthest distance, so the move lands on
                // the opposite edge. Moving right from x = 2 with 3 columns first tries x = -1,
                // which is rejected, then x = 0.
                for (int j = -maxLength; j < 0; ++j)
                {
                    Selectable child = GetChildInDirection(direction, i, j);

                    if (child != null)
                    {
                        return child;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// For Up and Down, i shifts the column and j the row; for Left and Right they swap. The cell
    /// on the lower-coordinate side of the offset is returned before its mirror. Parent must be
    /// non-null, which both callers check first.
    /// </summary>
    public Selectable GetChildInDirection(Direction direction, int i, int j)
    {
        Selectable child = null;
        Selectable childOffset = null;
        switch (direction)
        {
            case Direction.Up:
                child = Parent.GetChild(x - i, y - j);
                childOffset = Parent.GetChild(x + i, y - j);
                break;
            case Direction.Down:
                child = Parent.GetChild(x - i, y + j);
                childOffset = Parent.GetChild(x + i, y + j);
                break;
            case Direction.Left:
                child = Parent.GetChild(x - j, y - i);
                childOffset = Parent.GetChild(x - j, y + i);
                break;
            case Direction.Right:
                child = Parent.GetChild(x + j, y - i);
                childOffset = Parent.GetChild(x + j, y + i);
                break;
            default:
                break;
        }

        if (child != null)
        {
            return child;
        }
        else if (childOffset != null)
        {
            return childOffset;
        }

        return null;
    }

    /// <summary>
    /// Builds the hit area on the Highlight's game object only once and only when a Highlight
    /// exists. The area stays inactive until a drill or a motion activation turns it on.
    /// </summary>
    public virtual void CreateSelectableArea()
    {
        if (SelectableArea == null && Highlight != null)
        {
            // If the highlight object has no MeshRenderer, a disabled one is added, so nothing new
            // is drawn.
            MeshRenderer meshRenderer = Highlight.gameObject.GetComponent<MeshRenderer>();
            if (meshRenderer == null)
            {
                meshRenderer = Highlight.gameObject.AddComponent<MeshRenderer>();
                meshRenderer.enabled = false;
            }

            // The trigger BoxCollider is added before the SelectableArea so that the area's Awake,
            // which Unity runs inside AddComponent on an active object, collects it into
            // Colliders.
            BoxCollider boxCollider = Highlight.gameObject.AddComponent<BoxCollider>();
            boxCollider.isTrigger = true;
            SelectableArea = Highlight.gameObject.AddComponent<SelectableArea>();
            SelectableArea.Selectable = this;
            // The area's layer is changed to 11 unless this object is on layer 14, in which case
            // the highlight object keeps its own layer.
            if (gameObject.layer != 14)
            {
                SelectableArea.gameObject.layer = 11;
            }

            if (AdditionalCrosshairColliders != null)
            {
                // Each extra crosshair collider is copied as a trigger box onto the highlight
                // object and added to the area's list. Its original game object is then destroyed,
                // so the collider exists only as part of this area.
                for (int i = 0; i < AdditionalCrosshairColliders.Length; i++)
                {
                    BoxCollider tempCollider = Highlight.gameObject.AddComponent<BoxCollider>();
                    tempCollider.size = AdditionalCrosshairColliders[i].size;
                    tempCollider.center = AdditionalCrosshairColliders[i].center;
                    tempCollider.isTrigger = true;
                    SelectableArea.Colliders.Add(tempCollider);
                    Destroy(AdditionalCrosshairColliders[i].gameObject);
                }
            }

            SelectableArea.DeactivateSelectableArea();
        }
    }

    public void OnDrillAway(Selectable newParent)
    {
        DeactivateChildSelectableAreas(newParent);
    }

    public void OnDrillTo()
    {
        ActivateChildSelectableAreas();
    }

    /// <summary>
    /// This node's own area is switched off so that its children's areas become the hit targets; an
    /// area is created on demand for any child that lacks one.
    /// </summary>
    protected void ActivateChildSelectableAreas()
    {
        if (SelectableArea != null)
        {
            SelectableArea.DeactivateSelectableArea();
        }

        for (int i = 0; i < Children.Length; ++i)
        {
            if (Children[i] != null)
            {
                if (Children[i].SelectableArea != null)
                {
                    Children[i].SelectableArea.ActivateSelectableArea();
                }
                else
                {
                    Children[i].CreateSelectableArea();
                    if (Children[i].SelectableArea != null)
                    {
                        Children[i].SelectableArea.ActivateSelectableArea();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Touches one level only, unlike DeactivateChildSelectableAreas, and leaves this node's own
    /// area as it is.
    /// </summary>
    public void DeactivateImmediateChildSelectableAreas()
    {
        for (int i = 0; i < Children.Length; ++i)
        {
            if (Children[i] != null && Children[i].SelectableArea != null)
            {
                Children[i].SelectableArea.DeactivateSelectableArea();
            }
        }
    }

    /// <summary>
    /// First walks up from newParent. If this node is newParent or one of its ancestors, the areas
    /// below this node must stay on and nothing changes.
    /// </summary>
    protected void DeactivateChildSelectableAreas(Selectable newParent)
    {
        Selectable fromPath = newParent;
        while (fromPath != null)
        {
            if (fromPath == this) //The old game object was an ancestor of our new game object, leave its child selectables enabled
            {
                return; //Stop iterating backwards, everything's enabled already.
            }
            else
            {
                fromPath = fromPath.Parent;
            }
        }

        // Otherwise climbs from this node and switches off every child area at each level until it
        // reaches newParent, whose own area is switched back on while its children stay active.
        // For C under B under A, with newParent A, the children of C and of B are switched off and
        // A's area is switched on. If newParent is null or on another branch, the climb runs to
        // the root.
        fromPath = this;
        while (fromPath != newParent && fromPath != null)
        {
            for (int i = 0; i < fromPath.Children.Length; ++i)
            {
                if (fromPath.Children[i] != null && fromPath.Children[i].SelectableArea != null)
                {
                    fromPath.Children[i].SelectableArea.DeactivateSelectableArea();
                }
            }

            fromPath = fromPath.Parent;
            if (fromPath != null && fromPath == newParent && fromPath.SelectableArea != null)
            {
                fromPath.SelectableArea.ActivateSelectableArea();
            }
        }
    }

    /// <summary>
    /// Returns the remembered child, or the default child when none is remembered.
    /// </summary>
    public Selectable GetCurrentChild()
    {
        return LastSelectedChild ?? GetDefaultChild();
    }

    /// <summary>
    /// Returns the first null slot in Children, or -1 when every slot is filled.
    /// </summary>
    public int GetNextEmptyChildIndex()
    {
        for (int i = 0; i < Children.Length; i++)
        {
            if (Children[i] == null)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Recurses down to the leaves and switches on their areas, because inner nodes hand activation
    /// to their children. A node with a FloatingHoldable also switches on its own area and enables
    /// the holdable's motion controls, whether or not it is a leaf.
    /// </summary>
    public virtual void ActivateMotionControls()
    {
        if (IsLeafNode())
        {
            if (SelectableArea != null)
            {
                SelectableArea.ActivateSelectableArea();
            }
        }
        else
        {
            foreach (Selectable child in Children)
            {
                if (child != null)
                {
                    child.ActivateMotionControls();
                }
            }
        }

        if (GetComponent<FloatingHoldable>() != null)
        {
            if (SelectableArea != null)
            {
                SelectableArea.ActivateSelectableArea();
            }

            GetComponent<FloatingHoldable>().EnableMotionControls();
        }
    }

    /// <summary>
    /// Leaf areas are switched off and inner nodes recurse into their non-null children; a node
    /// with a FloatingHoldable then has its motion controls disabled.
    /// </summary>
    public void DeactivateMotionControls()
    {
        if (IsLeafNode())
        {
            if (SelectableArea != null)
            {
                SelectableArea.DeactivateSelectableArea();
            }
        }
        else
        {
            foreach (Selectable child in Children)
            {
                if (child != null)
                {
                    child.DeactivateMotionControls();
                }
            }
        }

        if (GetComponent<FloatingHoldable>() != null)
        {
            if (SelectableArea != null)
            {
                SelectableArea.ActivateSelectableArea();
            }

            GetComponent<FloatingHoldable>().DisableMotionControls();
        }
    }

    /// <summary>
    /// True only when the area is active and this component and its game object are active and
    /// enabled. SelectableArea must not be null.
    /// </summary>
    public bool IsSelectableAreaActive()
    {
        return SelectableArea.IsActive && isActiveAndEnabled;
    }

    /// <summary>
    /// A node counts as a leaf when its Children array is empty or holds only nulls. Children must
    /// not be null.
    /// </summary>
    public virtual bool IsLeafNode()
    {
        bool isLeafNode = true;

        foreach (Selectable child in Children)
        {
            if (child != null)
            {
                isLeafNode = false;
                break;
            }
        }

        return isLeafNode;
    }

    /// <summary>
    /// True when no child has non-null children of its own, which also holds for a leaf.
    /// </summary>
    public bool IsLeafParent()
    {
        bool isLeaf = true;

        foreach (Selectable child in Children)
        {
            if (child != null && !child.IsLeafNode())
            {
                isLeaf = false;
            }
        }
        return isLeaf;
    }

    /// <summary>
    /// The count rises even when the highlight is suppressed because a FixedJoint on this object
    /// has a connected body, so OnMotionReleased can restore the highlight later.
    /// </summary>
    public void AddHighlight()
    {
        highlightCount++;

        //Only allow highlighting if the object we joined to currently holds onto something else
        if (GetComponent<FixedJoint>() == null || GetComponent<FixedJoint>().connectedBody == null)
        {
            SetHighlight(true);
        }
    }
    /// <summary>
    /// Each AddHighlight needs a matching RemoveHighlight. After two adds, the first remove keeps
    /// the highlight on (count 1) and the second turns it off. Extra removes clamp the count at 0
    /// and turn the highlight off again.
    /// </summary>
    public void RemoveHighlight()
    {
        highlightCount--;
        if (highlightCount < 1)
        {
            SetHighlight(false);
            highlightCount = 0;
        }
    }

    // When we're in motion mode, we want to have our highlight on when we don't have components selected, and disable
    // the highlight when we we do select them to make it more obvious what we're currently holding onto
    public void OnMotionHeld()
    {
        SetHighlight(false);
    }

    // When we're in motion mode, we want to have our highlight on when we don't have components selected, and disable
    // the highlight when we we do select them to make it more obvious what we're currently holding onto
    public void OnMotionReleased()
    {
        //Only allow highlighting if the object we joined to currently holds onto something else
        if (GetComponent<FixedJoint>() == null || GetComponent<FixedJoint>().connectedBody == null)
        {
            // The highlight comes back only if some AddHighlight is still outstanding.
            if (highlightCount > 0)
            {
                SetHighlight(true);
            }
        }
    }

    /// <summary>
    /// False when there is no InteractiveObject on this game object.
    /// </summary>
    public bool IsInteracting()
    {
        InteractiveObject interactiveObject = GetComponent<InteractiveObject>();
        if (interactiveObject != null)
        {
            return interactiveObject.IsInteracting();
        }
        return false;
    }


    /// <summary>
    /// One static logger named Input, shared by every Selectable and subclass.
    /// </summary>
    protected static ILog logger = LogManager.GetLogger("Input");
}
