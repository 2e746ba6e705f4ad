using UnityEngine;

/// <summary>
/// One manual page (or two side by side) at reading size, with paging, zoom and pan.
/// </summary>
public class InteractiveManualLargePageView : MonoBehaviour
{
	/// <summary>
	/// Pages scroll up and down only; the D-pad pans too.
	/// </summary>
	public static bool AllowHorizontalPanning = false;

	public GameObject[] Pages;

	/// <summary>
	/// Zooming scales this, panning moves it.
	/// </summary>
	public Transform Content;

	public float MinZoom = 1f;
	public float MaxZoom = 3f;
	public float SideBySideOffset = 1f;

	public InteractiveManual Manual { get; set; }

	public int CurrentPage { get; protected set; }

	public bool IsSideBySide { get; protected set; }

	public float ZoomLevel { get; protected set; }

	public void ShowPage(int page)
	{
		CurrentPage = Mathf.Clamp(page, 0, Pages.Length - 1);
		ZoomLevel = MinZoom;
		Content.localPosition = Vector3.zero;
		Content.localScale = Vector3.one * ZoomLevel;
		Refresh();
	}

	public void PreviousPage()
	{
		ShowPage(CurrentPage - (IsSideBySide ? 2 : 1));
	}

	public void NextPage()
	{
		ShowPage(CurrentPage + (IsSideBySide ? 2 : 1));
	}

	public void SwitchToGridView()
	{
		Manual.ShowGridView();
	}

	public void Zoom(float amount)
	{
		ZoomLevel = Mathf.Clamp(ZoomLevel + amount, MinZoom, MaxZoom);
		Content.localScale = Vector3.one * ZoomLevel;
	}

	public void ToggleSideBySideView()
	{
		IsSideBySide = !IsSideBySide;
		Refresh();
	}

	/// <summary>
	/// Moves the page under the view, no further than the zoomed page reaches past it.
	/// </summary>
	public void Pan(Vector2 amount)
	{
		float limit = (ZoomLevel - 1f) * 0.5f;
		Vector3 position = Content.localPosition;
		position.x = Mathf.Clamp(position.x - amount.x, -limit, limit);
		position.y = Mathf.Clamp(position.y - amount.y, -limit, limit);
		Content.localPosition = position;
	}

	/// <summary>
	/// Shows the current page, and the next one beside it when side by side.
	/// </summary>
	protected void Refresh()
	{
		for (int i = 0; i < Pages.Length; i++)
		{
			bool shown = i == CurrentPage || (IsSideBySide && i == CurrentPage + 1);
			Pages[i].SetActive(shown);
			float x = IsSideBySide ? (i - CurrentPage - 0.5f) * SideBySideOffset : 0f;
			Pages[i].transform.localPosition = new Vector3(x, 0f, 0f);
		}
	}
}
