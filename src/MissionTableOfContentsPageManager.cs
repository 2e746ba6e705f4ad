using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.BombBinder;
using Assets.Scripts.Missions;
using Assets.Scripts.Progression;
using Assets.Scripts.Settings;
using log4net;
using UnityEngine;

/// <summary>
/// Builds the binder's table of contents pages from the mission database and turns through them.
/// With more than one table of contents, a list of them comes first (index 0).
/// </summary>
public class MissionTableOfContentsPageManager : MonoBehaviour
{
	protected static ILog logger = LogManager.GetLogger(typeof(MissionTableOfContentsPageManager));

	public const string TOC_LIST_ID = "toclist";

	public BombBinder BombBinder;
	public MissionTableOfContentsPage PagePrefab;
	public Transform PageParent;

	protected List<MissionTableOfContents> tocs = new List<MissionTableOfContents>();
	protected List<TableOfContentsMetaData> tocDatas = new List<TableOfContentsMetaData>();
	protected int currentToCIndex;
	protected int currentPageIndex;

	public int CurrentToCIndex
	{
		get { return currentToCIndex; }
	}

	public MissionTableOfContentsPage CurrentToCPage
	{
		get
		{
			if (currentToCIndex < 0 || currentToCIndex >= tocs.Count)
			{
				return null;
			}
			return tocs[currentToCIndex].Pages[currentPageIndex];
		}
	}

	/// <summary>
	/// The pages are built while the binder is awake, so a binder that the setup room then hides
	/// (tournament play) still has them.
	/// </summary>
	private void Awake()
	{
		Init(false);
	}

	/// <summary>
	/// Builds the pages; with forceRebuild false, pages already built are kept.
	/// </summary>
	public void Init(bool forceRebuild)
	{
		if (tocs.Count > 0 && !forceRebuild)
		{
			return;
		}
		foreach (MissionTableOfContents toc in tocs)
		{
			toc.ClearPages();
		}
		tocs.Clear();
		tocDatas.Clear();

		List<TableOfContentsMetaData> missionToCs = new List<TableOfContentsMetaData>();
		missionToCs.Add(MissionManager.Instance.MissionDB.TableOfContents);
		missionToCs.AddRange(ModManager.Instance.ModMissionToCs);
		foreach (TableOfContentsMetaData toc in missionToCs)
		{
			UpdateSectionUnlocks(toc);
		}
		// A conference demo's binder holds the conference table of contents in place of the game's.
		if (DemoManager.Instance.Settings.CustomToC == DemoSettings.CustomTableOfContents.Conference)
		{
			missionToCs[0] = MissionManager.Instance.MissionDB.ConferenceTableOfContents;
			UpdateSectionUnlocks(missionToCs[0]);
		}

		if (missionToCs.Count > 1)
		{
			TableOfContentsMetaData tocList = new TableOfContentsMetaData { ID = TOC_LIST_ID, DisplayNameTerm = "BombBinder/tocList_DisplayName" };
			List<string> ids = new List<string>();
			foreach (TableOfContentsMetaData toc in missionToCs)
			{
				ids.Add(toc.ID);
			}
			tocList.AddSection(tocList.DisplayNameTerm, ids, true);
			tocDatas.Add(tocList);
		}
		tocDatas.AddRange(missionToCs);

		for (int i = 0; i < tocDatas.Count; i++)
		{
			MissionTableOfContents toc = new MissionTableOfContents();
			tocs.Add(toc);
			toc.Init(this, tocDatas[i], BombBinder.Selectable, tocDatas[i].ID != TOC_LIST_ID);
		}
		currentToCIndex = Mathf.Clamp(currentToCIndex, 0, tocs.Count - 1);
		currentPageIndex = Mathf.Clamp(currentPageIndex, 0, tocs[currentToCIndex].Pages.Count - 1);
	}

	/// <summary>
	/// A section opens once enough missions of the section before it are beaten.
	/// </summary>
	protected void UpdateSectionUnlocks(TableOfContentsMetaData toc)
	{
		for (int i = 0; i < toc.Sections.Count; i++)
		{
			SectionMetaData section = toc.Sections[i];
			int required = section.PreviousSectionCompletionCountRequiredBeforeUnlock;
			if (i == 0 || required <= 0)
			{
				section.IsUnlocked = true;
				continue;
			}
			SectionMetaData previous = toc.Sections[i - 1];
			int beaten = 0;
			foreach (string missionID in previous.MissionIDs)
			{
				if (ProgressionManager.Instance.HasBeatenMission(missionID))
				{
					beaten++;
				}
			}
			section.IsUnlocked = previous.IsUnlocked && beaten >= required;
		}
	}

	public List<MissionTableOfContentsPage> CreatePages(TableOfContentsMetaData tocData, Selectable parentSelectable, bool isMissionList)
	{
		List<MissionTableOfContentsPage> pages = new List<MissionTableOfContentsPage>();
		SectionMetaData section = tocData.Sections[0];
		string missionID = section.MissionIDs[0];
		while (section != null)
		{
			MissionTableOfContentsPage page = Instantiate(PagePrefab, PageParent);
			page.PageManager = this;
			page.PopulatePage(tocData, section, missionID, isMissionList, out section, out missionID);
			page.gameObject.SetActive(false);
			pages.Add(page);
		}
		return pages;
	}

	/// <summary>
	/// Rebuilds the pages when a section was unlocked since they were built, otherwise stamps the
	/// missions beaten since.
	/// </summary>
	public void RefreshEntries()
	{
		if (tocs.Count == 0)
		{
			Init(true);
			return;
		}
		bool changed = false;
		foreach (TableOfContentsMetaData toc in tocDatas)
		{
			if (toc.ID == TOC_LIST_ID)
			{
				continue;
			}
			List<bool> before = toc.Sections.ConvertAll(s => s.IsUnlocked);
			UpdateSectionUnlocks(toc);
			for (int i = 0; i < before.Count; i++)
			{
				changed |= before[i] != toc.Sections[i].IsUnlocked;
			}
		}
		if (changed)
		{
			Init(true);
			return;
		}
		foreach (MissionTableOfContents toc in tocs)
		{
			foreach (MissionTableOfContentsPage page in toc.Pages)
			{
				page.RefreshCompletionOfEntries();
			}
		}
	}

	public bool HasMultipleToCs()
	{
		return tocDatas.Count > 1;
	}

	public TableOfContentsMetaData GetToC(string tocID)
	{
		return tocDatas.Find(t => t.ID == tocID);
	}

	public int GetCurrentPage()
	{
		return currentPageIndex;
	}

	public bool FindMissionInBinder(string missionID, out int tocIndex, out int pageIndex, out MissionTableOfContentsMissionEntry missionEntry)
	{
		for (tocIndex = 0; tocIndex < tocs.Count; tocIndex++)
		{
			List<MissionTableOfContentsPage> pages = tocs[tocIndex].Pages;
			for (pageIndex = 0; pageIndex < pages.Count; pageIndex++)
			{
				missionEntry = pages[pageIndex].GetMissionEntry(missionID);
				if (missionEntry != null)
				{
					return true;
				}
			}
		}
		tocIndex = -1;
		pageIndex = -1;
		missionEntry = null;
		return false;
	}

	/// <summary>
	/// Shows one page of one table of contents, wiring it under the binder's selectable. While the
	/// binder is held, the selection moves onto the page.
	/// </summary>
	public void ShowPage(int tocIndex, int pageIndex, bool select = true)
	{
		HidePages();
		currentToCIndex = Mathf.Clamp(tocIndex, 0, tocs.Count - 1);
		currentPageIndex = Mathf.Clamp(pageIndex, 0, tocs[currentToCIndex].Pages.Count - 1);
		MissionTableOfContentsPage page = CurrentToCPage;
		page.gameObject.SetActive(true);
		page.SetupSelectable(BombBinder.Selectable);
		if (select)
		{
			BombBinder.SelectInPage(page.Selectable);
		}
	}

	/// <summary>
	/// With the conference table of contents, shows the page of the category the demo settings
	/// name, or of a random one when none is named; false without that table.
	/// </summary>
	public bool ShowConferenceStartPage()
	{
		if (DemoManager.Instance.Settings.CustomToC != DemoSettings.CustomTableOfContents.Conference)
		{
			return false;
		}
		List<SectionMetaData> sections = MissionManager.Instance.MissionDB.ConferenceTableOfContents.Sections;
		SectionMetaData section = sections.Find(s => s.TitleTerm == DemoManager.Instance.Settings.ConferenceToCSectionName);
		if (section == null)
		{
			section = sections[Random.Range(0, sections.Count)];
		}
		int tocIndex, pageIndex;
		MissionTableOfContentsMissionEntry entry;
		if (!FindMissionInBinder(section.MissionIDs[0], out tocIndex, out pageIndex, out entry))
		{
			return false;
		}
		ShowPage(tocIndex, pageIndex, false);
		return true;
	}

	public void HidePages()
	{
		foreach (MissionTableOfContents toc in tocs)
		{
			foreach (MissionTableOfContentsPage page in toc.Pages)
			{
				page.gameObject.SetActive(false);
			}
		}
	}

	public void ShowToC(string tocID)
	{
		int index = tocDatas.FindIndex(t => t.ID == tocID);
		if (index >= 0)
		{
			ShowPage(index, 0);
		}
	}

	public void ShowNextPage()
	{
		if (currentPageIndex + 1 < tocs[currentToCIndex].Pages.Count)
		{
			ShowPage(currentToCIndex, currentPageIndex + 1);
		}
	}

	/// <summary>
	/// Before the first page of a mission list comes the list of tables of contents.
	/// </summary>
	public void ShowPreviousPage()
	{
		if (currentPageIndex > 0)
		{
			ShowPage(currentToCIndex, currentPageIndex - 1);
		}
		else if (HasMultipleToCs() && currentToCIndex > 0)
		{
			ShowPage(0, 0);
		}
	}

	/// <summary>
	/// Leaving the binder from a mission list puts it back at the list of tables of contents.
	/// </summary>
	public void HandlePageCancel()
	{
		if (HasMultipleToCs() && currentToCIndex > 0)
		{
			ShowPage(0, 0, false);
		}
	}
}
