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

	protected int currentPage;
	protected bool isSideBySide;
	protected float zoomLevel;

	public void ShowPage(int page)
	{
		currentPage = Mathf.Clamp(page, 0, Pages.Length - 1);
		zoomLevel = MinZoom;
		Content.localPosition = Vector3.zero;
		Content.localScale = Vector3.one * zoomLevel;
		Refresh();
	}

	public void PreviousPage()
	{
		ShowPage(currentPage - (isSideBySide ? 2 : 1));
	}

	public void NextPage()
	{
		ShowPage(currentPage + (isSideBySide ? 2 : 1));
	}

	public void SwitchToGridView()
	{
		Manual.ShowGridView();
	}

	public void Zoom(float amount)
	{
		zoomLevel = Mathf.Clamp(zoomLevel + amount, MinZoom, MaxZoom);
		Content.localScale = Vector3.one * zoomLevel;
	}

	public void ToggleSideBySideView()
	{
		isSideBySide = !isSideBySide;
		Refresh();
	}

	/// <summary>
	/// Moves the page under the view, no further than the zoomed page reaches past it.
	/// </summary>
	public void Pan(Vector2 amount)
	{
		float limit = (zoomLevel - 1f) * 0.5f;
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
			bool shown = i == currentPage || (isSideBySide && i == currentPage + 1);
			Pages[i].SetActive(shown);
			float x = isSideBySide ? (i - currentPage - 0.5f) * SideBySideOffset : 0f;
			Pages[i].transform.localPosition = new Vector3(x, 0f, 0f);
		}
	}
}
