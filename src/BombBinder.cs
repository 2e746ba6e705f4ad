using Assets.Scripts;
using Assets.Scripts.Input;
using Assets.Scripts.Missions;
using UnityEngine;

/// <summary>
/// The binder of missions in the setup room: its table of contents pages and the detail pages of
/// a chosen mission or tutorial.
/// </summary>
public class BombBinder : MonoBehaviour
{
	public const string FIRST_TIME_MISSION_ID = "firsttime";

	public Selectable Selectable;
	public BombBinderStamp StampPrefab;
	public MissionTableOfContentsPageManager MissionTableOfContentsPageManager;
	public MissionDetailPage MissionDetailPage;
	public TutorialDetailPage TutorialDetailPage;

	/// <summary>
	/// The table of contents entry a detail page was opened from, chosen again on the way back.
	/// </summary>
	protected Selectable lastEntrySelectable;

	/// <summary>
	/// Opens the binder at the table of contents: at the first page, or where the last mission was
	/// started from (a conference demo at its category).
	/// </summary>
	public void ShowInitialPage(bool firstPage)
	{
		HideDetailPages();
		MissionTableOfContentsPageManager.Init(false);
		lastEntrySelectable = null;
		if (firstPage)
		{
			MissionTableOfContentsPageManager.ShowPage(0, 0, false);
		}
		else if (!MissionTableOfContentsPageManager.ShowConferenceStartPage())
		{
			MissionTableOfContentsPageManager.ShowPage(SetupState.LastBombBinderTOCIndex, SetupState.LastBombBinderTOCPage, false);
		}
		// A demo can have the first-time mission lie open on top, so the first pickup shows it.
		if (!firstPage && DemoManager.Instance.Settings.ShowFirstTimeMissionOnInitialBombBinderPickup)
		{
			ShowMissionDetail(FIRST_TIME_MISSION_ID, null);
		}
	}

	public void ShowTableOfContents()
	{
		HideDetailPages();
		MissionTableOfContentsPageManager.ShowPage(MissionTableOfContentsPageManager.CurrentToCIndex, MissionTableOfContentsPageManager.GetCurrentPage());
		if (lastEntrySelectable != null)
		{
			SelectInPage(lastEntrySelectable);
		}
	}

	public void ShowMissionDetail(string missionID, Selectable entrySelectable)
	{
		ShowDetail(MissionDetailPage, missionID, entrySelectable);
	}

	public void ShowTutorialDetail(string missionID, Selectable entrySelectable)
	{
		ShowDetail(TutorialDetailPage, missionID, entrySelectable);
	}

	protected void ShowDetail(DetailPage page, string missionID, Selectable entrySelectable)
	{
		lastEntrySelectable = entrySelectable;
		Mission mission = MissionManager.Instance.GetMission(missionID);
		MissionTableOfContentsPageManager.HidePages();
		HideDetailPages();
		page.gameObject.SetActive(true);
		page.SetMission(mission, Selectable, MissionTableOfContentsPageManager.CurrentToCIndex, MissionTableOfContentsPageManager.GetCurrentPage());
		SelectInPage(page.GetComponent<Selectable>());
	}

	protected void HideDetailPages()
	{
		MissionDetailPage.gameObject.SetActive(false);
		TutorialDetailPage.gameObject.SetActive(false);
	}

	/// <summary>
	/// While the binder is held, moves the selection onto the given page (its current child) or
	/// entry.
	/// </summary>
	public void SelectInPage(Selectable selectable)
	{
		FloatingHoldable holdable = GetComponent<FloatingHoldable>();
		if (holdable == null || KTInputManager.Instance.SelectableManager.GetCurrentFloatingHoldable() != holdable)
		{
			return;
		}
		if (selectable.Children != null && selectable.Children.Length > 0 && selectable.Parent == Selectable)
		{
			selectable = selectable.GetCurrentChild();
		}
		KTInputManager.Instance.Select(selectable);
	}
}
