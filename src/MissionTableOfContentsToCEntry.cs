/*
 * One row of the list of tables of contents: Setup stores the target ID and localizes the row's
 * numbering and title, and an interaction asks the parent page's manager to open that table of
 * contents. Parent must be assigned before the row is chosen, since OnSelect reads it.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// A row of the list of tables of contents; choosing it opens that table of contents.
/// </summary>
public class MissionTableOfContentsToCEntry : MissionTableOfContentsEntry
{
	public TextMeshPro SubsectionText;
	public TextMeshPro EntryText;
	public float BaseHeight;

	[HideInInspector]
	public string ToCID;
	[HideInInspector]
	public MissionTableOfContentsPage Parent;

	public virtual void Awake()
	{
		this.Selectable = GetComponent<Selectable>();
		this.Selectable.OnInteract += OnSelect;
	}

	public void Setup(int section, int subSection, string term, string tocID)
	{
		ToCID = tocID;
		Localization.SetParameter("SECTION_NUM", section.ToString(), SubsectionText.gameObject);
		Localization.SetParameter("SUBSECTION_NUM", subSection.ToString(), SubsectionText.gameObject);
		Localization.SetTerm("BombBinder/SubsectionNumber", SubsectionText.gameObject);
		Localization.SetTerm(term, EntryText.gameObject);
	}

	public override float GetHeight()
	{
		return BaseHeight;
	}

	public override bool IsSelectable()
	{
		return true;
	}

	protected bool OnSelect()
	{
		// ShowToC does nothing when no table of contents has this ID.
		Parent.PageManager.ShowToC(ToCID);
		return false;
	}
}
