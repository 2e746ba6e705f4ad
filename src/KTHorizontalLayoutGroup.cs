/*
 * Mirrors a row of child objects for right-to-left layout and reverses the matching row in the
 * parent Selectable's Children array, so navigation follows the new order. Awake snapshots each
 * direct child's local pose and sorts the snapshots by original x. SetRTL then picks the children
 * that belong to the row and swaps outer pairs by position, rotation or sibling index. When a row
 * Selectable's slot in its parent differs from the recorded one, SetRTL reverses that row through
 * ReverseRow. The slots recorded after each call decide whether a later call reverses again.
 */
using System.Collections.Generic;
using System.Linq;
using log4net;
using UnityEngine;
using UnityEngine.UI;

public class KTHorizontalLayoutGroup : MonoBehaviour
{
    protected static ILog logger = LogManager.GetLogger("KTHorizontalLayoutGroup");

    /// <summary>
    /// Each entry is a snapshot of one child taken in Awake; SelectableIndex stays -1 until SetRTL
    /// records the child's slot in its parent's Children array.
    /// </summary>
    protected class CachedChildData
    {
        public GameObject GO;
        public Vector3 OriginalPosition;
        public Quaternion OriginalRotation;
        public bool IsControlledByUnityUILayoutGroup;
        public int SelectableIndex;
    }

    public List<Selectable> Selectables { get; private set; }

    /// <summary>
    /// When set, each child keeps its own slot but has its x negated; otherwise each pair trades
    /// original positions.
    /// </summary>
    public bool MirrorOnXAxisInsteadOfSwapPositions = false;

    protected List<CachedChildData> childData;

    /// <summary>
    /// Stores the parent's DefaultSelectableIndex as seen on the first SetRTL call, before any
    /// reversal; -1 means it has not been captured yet.
    /// </summary>
    protected int cachedParentDefaultSelectableIndex = -1;

    private void Awake()
    {
        this.Selectables = new List<Selectable>();
        this.childData = new List<CachedChildData>();
        // Only direct children are examined, and Selectables lists those carrying a Selectable, in
        // hierarchy order.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform child = this.transform.GetChild(i);

            // True when this row's own transform has such a layout group, which drives the
            // child's position.
            bool hasUnityLayoutGroup = this.GetComponent<HorizontalLayoutGroup>() != null || this.GetComponent<GridLayoutGroup>() != null;

            this.childData.Add(new CachedChildData()
            {
                GO = child.gameObject,
                OriginalPosition = child.localPosition,
                OriginalRotation = child.localRotation,
                IsControlledByUnityUILayoutGroup = hasUnityLayoutGroup,
                SelectableIndex = -1
            });

            Selectable selectable = child.GetComponent<Selectable>();
            if (selectable != null)
            {
                this.Selectables.Add(selectable);
            }
        }

        // Sorting by original local x makes SetRTL pair children by their left-to-right position
        // rather than by hierarchy order.
        this.childData = this.childData.OrderBy(c => c.OriginalPosition.x).ToList<CachedChildData>();
    }

    /// <summary>
    /// This is the magic that reverses the rows to set up our
    /// default RTL navigation for the interactive manual.
    /// 
    /// This method is idempotent, so it can be called many
    /// times and will only act on the very first call.
    /// </summary>
    public void SetRTL()
    {
        // A child belongs to the row when a layout group drives it or its Selectable has a Parent;
        // every other child keeps its pose.
        List<CachedChildData> rowChildren = new List<CachedChildData>();
        for (int i = 0; i < this.childData.Count; i++)
        {
            Selectable childSelectable = this.childData[i].GO.GetComponent<Selectable>();
            if (this.childData[i].IsControlledByUnityUILayoutGroup || (childSelectable != null && childSelectable.Parent != null))
            {
                rowChildren.Add(this.childData[i]);
            }
            else
            {
                logger.DebugFormat("Skipping {0} as it does not belong to this row", this.childData[i].GO.name);
            }
        }
        // Swaps the outer pairs inward; with an odd count the middle element stays. Only rowChildren[i]
        // is checked for layout control, which assumes each pair matches.
        for (int i = 0; i < rowChildren.Count / 2; i++)
        {
            int index = i;
            // With four children, i=0 pairs with 3 and i=1 pairs with 2.
            int mirrorIndex = (rowChildren.Count - 1) - i;
            if (!rowChildren[i].IsControlledByUnityUILayoutGroup)
            {
                if (this.MirrorOnXAxisInsteadOfSwapPositions)
                {
                    // In mirror mode, an x of -2 becomes 2 for each partner while y and z stay
                    // put, and the partners still trade rotations.
                    rowChildren[index].GO.transform.localPosition = new Vector3(-rowChildren[index].OriginalPosition.x, rowChildren[index].OriginalPosition.y, rowChildren[index].OriginalPosition.z);
                    rowChildren[index].GO.transform.localRotation = rowChildren[mirrorIndex].OriginalRotation;

                    rowChildren[mirrorIndex].GO.transform.localPosition = new Vector3(-rowChildren[mirrorIndex].OriginalPosition.x, rowChildren[mirrorIndex].OriginalPosition.y, rowChildren[mirrorIndex].OriginalPosition.z);
                    rowChildren[mirrorIndex].GO.transform.localRotation = rowChildren[index].OriginalRotation;
                }
                else
                {
                    // In swap mode, each partner takes the other's original position and rotation,
                    // so calling this again gives the same result.
                    rowChildren[index].GO.transform.localPosition = rowChildren[mirrorIndex].OriginalPosition;
                    rowChildren[index].GO.transform.localRotation = rowChildren[mirrorIndex].OriginalRotation;

                    rowChildren[mirrorIndex].GO.transform.localPosition = rowChildren[index].OriginalPosition;
                    rowChildren[mirrorIndex].GO.transform.localRotation = rowChildren[index].OriginalRotation;
                }
            }
            else
            {
                // If the child is controlled by a Unity UI layout group,
                // don't swap the position of the parent, as that will get
                // overridden anyway.  Instead, swap the sibling indices.
                rowChildren[index].GO.transform.SetSiblingIndex(mirrorIndex);
                rowChildren[mirrorIndex].GO.transform.SetSiblingIndex(index);
            }
        }

        // Swap the selectable children array too
        bool changed = false;
        int rowIndex = -1;
        Selectable selectableParent = null;
        // Finds the first row Selectable whose current slot differs from its recorded one. On the
        // first call every recorded slot is -1, so any Selectable found in its parent triggers a
        // reversal. Its row is the slot divided by ChildRowLength: slot 7 with rows of 3 is row 2.
        foreach (CachedChildData data in rowChildren)
        {
            Selectable s = data.GO.GetComponent<Selectable>();
            if (s != null)
            {
                selectableParent = s.Parent;
                int index = this.GetChildIndex(s);
                if (index != -1
                    && data.SelectableIndex != index)
                {
                    changed = true;
                    rowIndex = index / s.Parent.ChildRowLength;
                    break;
                }
            }
        }

        if (this.cachedParentDefaultSelectableIndex == -1)
        {
            // selectableParent is the Parent of the last Selectable examined by the loop above.
            this.cachedParentDefaultSelectableIndex = selectableParent.DefaultSelectableIndex;
        }

        if (changed)
        {
            this.ReverseRow(selectableParent, rowIndex);
        }

        // Update the selectable index monitor so we know when to do this again.
        for (int i = 0; i < rowChildren.Count; i++)
        {
            Selectable s = rowChildren[i].GO.GetComponent<Selectable>();
            if (s != null)
            {
                // Recording the current slots means a later call reverses again only if the
                // parent's Children order has changed since.
                rowChildren[i].SelectableIndex = this.GetChildIndex(s);
            }
        }
    }

    /// <summary>
    /// Reverses one row in place: rowIndex 1 with a row length of 4 covers slots 4 to 7, swapping 4
    /// with 7 and 5 with 6; an odd length leaves the middle slot alone.
    /// </summary>
    private void ReverseRow(Selectable parent, int rowIndex)
    {
        logger.DebugFormat("Reversing row index {0}", rowIndex);
        int startIndex = rowIndex * parent.ChildRowLength;
        for (int i = 0; i < parent.ChildRowLength / 2; i++)
        {
            int index = startIndex + i;
            int endIndex = startIndex + (parent.ChildRowLength - 1) - i;

            logger.DebugFormat("Swapping index {0} ({1}) and {2} ({3})", index, parent.Children[index] == null ? "null" : parent.Children[index].name, endIndex, parent.Children[endIndex] == null ? "null" : parent.Children[endIndex].name);
            Selectable temp = parent.Children[endIndex];
            parent.Children[endIndex] = parent.Children[index];
            parent.Children[index] = temp;

            // The default index follows its element only while it still equals the captured value.
            // A default of 5 becomes 6, and once it has moved, the remaining pairs in this call
            // leave it alone.
            if (this.cachedParentDefaultSelectableIndex == parent.DefaultSelectableIndex)
            {
                logger.DebugFormat("DefaultSelectableIndex is {0}", parent.DefaultSelectableIndex);

                if (parent.DefaultSelectableIndex == index)
                {
                    parent.DefaultSelectableIndex = endIndex;
                    logger.DebugFormat("Swapped! DefaultSelectableIndex is now {0}", parent.DefaultSelectableIndex);
                }
                else if (parent.DefaultSelectableIndex == endIndex)
                {
                    parent.DefaultSelectableIndex = index;
                    logger.DebugFormat("Swapped! DefaultSelectableIndex is now {0}", parent.DefaultSelectableIndex);
                }
            }
        }
    }

    /// <summary>
    /// Searches the parent's Children by reference and returns -1 when the Selectable is absent;
    /// the Selectable must have a non-null Parent.
    /// </summary>
    private int GetChildIndex(Selectable selectable)
    {
        for (int i = 0; i < selectable.Parent.Children.Length; i++)
        {
            if (selectable.Parent.Children[i] == selectable)
            {
                return i;
            }
        }
        return -1;
    }
}
