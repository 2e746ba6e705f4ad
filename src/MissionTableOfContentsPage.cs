/*
 * Builds one page of a bomb binder table of contents and wires its controller navigation.
 * PopulatePage starts at a given section and mission and stacks header and row entries downward by
 * their heights. It stops at the first row that would fall below BottomMargin and returns that
 * section and mission as the start of the next page, then decides which page buttons show.
 * SetupSelectable must run after PopulatePage, since it builds a three-column selection grid from
 * the selectable entries and active buttons. Cancel and page-button presses are forwarded to the
 * PageManager.
 */
using System.Collections.Generic;

using Assets.Scripts.Missions;
using Assets.Scripts.Progression;
using Assets.Scripts.BombBinder;

using UnityEngine;
public class MissionTableOfContentsPage : MonoBehaviour
{
    public List<MissionTableOfContentsEntry> Entries { get; protected set; }
    public Selectable Selectable { get; protected set; }

    public MissionTableOfContentsHeaderEntry HeaderEntryPrefab;
    public MissionTableOfContentsMissionEntry MissionEntryPrefab;
    public MissionTableOfContentsToCEntry ToCEntryPrefab;

    public GameObject EntryParent;
    public float SectionPadding;
    public float BottomMargin;

    public GameObject ContinuedText;

    public GameObject NextButton;
    public GameObject PreviousButton;

    public MissionTableOfContentsPageManager PageManager;

    public virtual void Awake()
    {
        // The Entries list exists from Awake, so PopulatePage and the lookups can add to and
        // search it.
        Entries = new List<MissionTableOfContentsEntry>();
        this.Selectable = GetComponent<Selectable>();
        this.Selectable.OnCancel += HandleCancel;

        NextButton.GetComponent<Selectable>().OnInteract += ShowNextPage;
        PreviousButton.GetComponent<Selectable>().OnInteract += ShowPreviousPage;
    }

    /// <summary>
    /// Both outputs stay null when everything from the start point fits. When isMissionList is
    /// false, each section's IDs are treated as table-of-contents IDs and produce links to other
    /// tables instead of mission rows.
    /// </summary>
    public void PopulatePage(TableOfContentsMetaData tocData,
                                                      SectionMetaData startingSection,
                                                      string startingMissionID,
                                                      bool isMissionList,
                                                      out SectionMetaData nextStartingSection,
                                                      out string nextStartingMissionID)
    {
        bool foundStartingSection = false;
        bool foundStartingMission = false;
        nextStartingSection = null;
        nextStartingMissionID = null;
        Vector3 entryLocalLocation = Vector3.zero;
        foreach (SectionMetaData section in tocData.Sections)
        {
            // Once a row has overflowed, no further sections are laid out.
            if (nextStartingSection != null || nextStartingMissionID != null) break;

            // Sections before startingSection are skipped; the match is by reference.
            if (!foundStartingSection && section != startingSection) continue;
            foundStartingSection = true;

            var header = Instantiate(HeaderEntryPrefab, Vector3.zero, Quaternion.identity);
            header.transform.parent = EntryParent.transform;
            header.transform.localPosition = entryLocalLocation;
            header.transform.localRotation = Quaternion.identity;
            header.transform.localScale = Vector3.one;

            // A header counts as a continuation when the page starts partway through its section.
            // Starting at the third mission of a section gives an unnamed continued header, while
            // later sections on the page get named headers. Each section needs at least one ID.
            bool isContinuation = !foundStartingMission && section.MissionIDs[0] != startingMissionID;
            if (isContinuation)
            {
                header.Setup("BombBinder/SectionHeaderNumContd", section.SectionNum, string.Empty);
            }
            else
            {
                header.Setup("BombBinder/SectionHeaderNumName", section.SectionNum, section.TitleTerm);
            }
            entryLocalLocation.y -= header.GetHeight();

            bool isFirstInSection = true;
            // subSection counts skipped IDs too, so numbering carries across pages: starting at
            // the third mission labels it subsection 3.
            int subSection = 0;
            foreach (string missionID in section.MissionIDs)
            {
                subSection++;
                if (!foundStartingMission && missionID != startingMissionID) continue;
                foundStartingMission = true;

                MissionTableOfContentsEntry entry = null;
                if (isMissionList)
                {
                    entry = Instantiate(MissionEntryPrefab, Vector3.zero, Quaternion.identity);
                    var missionEntry = entry.GetComponent<MissionTableOfContentsMissionEntry>();
                    missionEntry.BombBinder = PageManager.BombBinder;

                    Mission mission = MissionManager.Instance.GetMission(missionID);

                    // A row is unlocked when its section is unlocked or the mission is a debug
                    // mission. A missing mission shows the not-found term, and a beaten mission is
                    // stamped.
                    missionEntry.Setup(section.SectionNum, subSection,
                                        mission != null ? mission.DisplayNameTerm : "BombBinder/error_missionNotFound",
                                        missionID, section.IsUnlocked || (mission != null && mission.IsDebugMission),
                                        ProgressionManager.Instance.HasBeatenMission(missionID));
                }
                else
                {
                    string tocID = missionID;
                    // The manager must return a table of contents for every ID in a
                    // non-mission-list section.
                    string tocName = PageManager.GetToC(tocID).DisplayNameTerm;

                    entry = Instantiate(ToCEntryPrefab, Vector3.zero, Quaternion.identity);
                    var tocEntry = entry.GetComponent<MissionTableOfContentsToCEntry>();
                    tocEntry.ToCID = tocID;
                    tocEntry.Parent = this;

                    tocEntry.Setup(section.SectionNum, subSection, tocName, tocID);
                }

                entry.transform.parent = EntryParent.transform;
                entry.transform.localPosition = entryLocalLocation;
                entry.transform.localRotation = Quaternion.identity;
                entry.transform.localScale = Vector3.one;

                entryLocalLocation.y -= entry.GetHeight();

                // y grows more negative as rows stack. The overflowing row is destroyed and
                // becomes the next page's start, and if it was its section's first row the header
                // goes too, so no header is left alone at the bottom.
                if (entryLocalLocation.y < BottomMargin)
                {
                    Destroy(entry.gameObject);
                    if (isFirstInSection)
                    {
                        Destroy(header.gameObject);
                    }

                    nextStartingMissionID = missionID;
                    nextStartingSection = section;
                    break;
                }

                Entries.Add(entry);
                isFirstInSection = false;
            }

            // Padding is added after every section laid out, including the last.
            entryLocalLocation.y -= SectionPadding;
        }

        // The first page is the one starting at the first mission of the first section. It shows
        // Previous only when the manager has multiple tables of contents and this is a mission
        // list.
        bool isFirstToCPage = (startingSection == tocData.Sections[0]
                                                            && startingMissionID == tocData.Sections[0].MissionIDs[0]);
        bool pageRequired = !isFirstToCPage || (PageManager.HasMultipleToCs() && isMissionList);
        bool noNextPage = (nextStartingMissionID == null && nextStartingSection == null);
        // ContinuedText is always hidden here.
        ContinuedText.gameObject.SetActive(false);
        ShowButtons(pageRequired, !noNextPage);
    }

    protected bool HandleCancel()
    {
        PageManager.HandlePageCancel();

        return true;
    }

    public void RefreshCompletionOfEntries()
    {
        foreach (MissionTableOfContentsEntry entry in Entries)
        {
            // Only mission rows carry a stamp, so table-of-contents rows are skipped.
            var castedEntry = entry as MissionTableOfContentsMissionEntry;
            if (castedEntry != null)
            {
                bool isStamped = ProgressionManager.Instance.HasBeatenMission(castedEntry.MissionID);
                castedEntry.UpdateState(isStamped);
            }
        }
    }

    protected void ShowButtons(bool previous, bool next)
    {
        PreviousButton.SetActive(previous);
        NextButton.SetActive(next);

        // A lone button is moved to x 0 to centre it.
        if (!next && previous)
        {
            var position = PreviousButton.transform.localPosition;
            position.x = 0.0f;
            PreviousButton.transform.localPosition = position;
        }

        if (!previous && next)
        {
            var position = NextButton.transform.localPosition;
            position.x = 0.0f;
            NextButton.transform.localPosition = position;
        }
    }

    public void SetupSelectable(Selectable parent)
    {
        // The parent gets this page as its only child and its remembered selection.
        parent.Children = new Selectable[1];
        parent.Children[0] = this.Selectable;
        parent.LastSelectedChild = this.Selectable;
        this.Selectable.Parent = parent;

        int childCount = 0;
        foreach (var entry in Entries)
        {
            if (entry.IsSelectable())
            {
                childCount += 1;
            }
        }

        // The grid is three wide: each selectable entry gets a row of null, entry, null, and one
        // final row holds Previous, Next and null. For example, 4 selectable rows make 15 slots,
        // 12 for entries and 3 for the buttons.
        this.Selectable.Children = new Selectable[(childCount + 1) * 3];
        this.Selectable.ChildRowLength = 3;
        int childIndex = 0;
        for (int i = 0; i < Entries.Count; i++)
        {
            if (Entries[i].IsSelectable())
            {
                // Gap on the left
                this.Selectable.Children[childIndex++] = null;
                this.Selectable.Children[childIndex++] = Entries[i].Selectable;
                this.Selectable.Children[childIndex++] = null;

                Entries[i].Selectable.Parent = this.Selectable;
                Entries[i].Selectable.ChildRowLength = 1;
                // Each entry's Selectable is parented to the page with a row length of 1 before it
                // is initialised.
                Entries[i].Selectable.Init();
            }
        }

        // Hidden buttons leave null slots, so Previous and Next keep their columns.
        if (PreviousButton.activeSelf)
        {
            this.Selectable.Children[childIndex++] = PreviousButton.GetComponent<Selectable>();
        }
        else
        {
            this.Selectable.Children[childIndex++] = null;
        }

        if (NextButton.activeSelf)
        {
            this.Selectable.Children[childIndex++] = NextButton.GetComponent<Selectable>();
        }
        else
        {
            this.Selectable.Children[childIndex++] = null;
        }

        this.Selectable.Children[childIndex++] = null;
        // Init and OnDrillTo run only after every slot is filled.
        this.Selectable.Init();
        this.Selectable.OnDrillTo();
    }

    public MissionTableOfContentsMissionEntry GetMissionEntry(string missionID)
    {
        // A linear search of this page only, returning null when the mission is not on it.
        foreach (MissionTableOfContentsEntry entry in Entries)
        {
            var missionEntry = entry as MissionTableOfContentsMissionEntry;
            if (missionEntry != null && missionEntry.MissionID.Equals(missionID))
            {
                return missionEntry;
            }
        }
        return null;
    }

    public MissionTableOfContentsToCEntry GetToCEntry(string tocID)
    {
        // Same search for table-of-contents rows, matched by ToCID.
        foreach (MissionTableOfContentsEntry entry in Entries)
        {
            var tocEntry = entry as MissionTableOfContentsToCEntry;
            if (tocEntry != null && tocEntry.ToCID.Equals(tocID))
            {
                return tocEntry;
            }
        }
        return null;
    }

    public bool ShowNextPage()
    {
        PageManager.ShowNextPage();
        // Returns false after asking the manager to turn the page.
        return false;
    }

    public bool ShowPreviousPage()
    {
        PageManager.ShowPreviousPage();
        return false;
    }

    // Visualize how we are positioning these fellers.
    public void OnDrawGizmosSelected()
    {
        var loc = EntryParent.transform.position;
        loc += EntryParent.transform.up * BottomMargin;
        Vector3 end = loc + EntryParent.transform.right * 0.2f;

        Gizmos.color = Color.red;
        Gizmos.DrawLine(loc, end);
    }
}
