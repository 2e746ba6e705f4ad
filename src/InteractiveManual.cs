using UnityEngine;

/// <summary>
/// The bomb manual as the player browses it in game: a grid of page thumbnails, and the large
/// page view that opens the page picked. Help shows which buttons do what.
/// </summary>
public class InteractiveManual : MonoBehaviour
{
	public enum ViewEnum
	{
		GridView,
		LargePages
	}

	/// <summary>
	/// Set by whoever shows the manual; the manual's selection lives there.
	/// </summary>
	public SelectableManager SelectableManager;

	/// <summary>
	/// The page thumbnails: child i opens page i.
	/// </summary>
	public Selectable GridView;

	public InteractiveManualLargePageView LargePageView;
	public InteractiveManualHelp HelpHUD;
	public InteractiveManualHelp HelpOverlay;

	public ViewEnum CurrentView { get; protected set; }

	protected void Awake()
	{
		LargePageView.Manual = this;
		for (int i = 0; i < GridView.Children.Length; i++)
		{
			int page = i;
			// The thumbnail itself is a leaf: opening the page replaces the drill-down.
			GridView.Children[i].OnInteract = () =>
			{
				ShowLargePage(page);
				return false;
			};
		}
	}

	protected void OnEnable()
	{
		ShowGridView();
	}

	public void ShowGridView()
	{
		CurrentView = ViewEnum.GridView;
		LargePageView.gameObject.SetActive(false);
		GridView.gameObject.SetActive(true);
		if (SelectableManager != null)
		{
			SelectableManager.Select(GridView.GetCurrentChild(), false);
		}
	}

	protected void ShowLargePage(int page)
	{
		CurrentView = ViewEnum.LargePages;
		GridView.gameObject.SetActive(false);
		LargePageView.gameObject.SetActive(true);
		LargePageView.ShowPage(page);
	}

	public bool IsHelpOverlayEnabled()
	{
		return HelpOverlay.gameObject.activeSelf;
	}

	public void ToggleHelpOverlay()
	{
		HelpOverlay.gameObject.SetActive(!HelpOverlay.gameObject.activeSelf);
	}
}
