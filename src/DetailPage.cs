using Assets.Scripts.Missions;
using log4net;
using TMPro;
using UnityEngine;

/// <summary>
/// Base of the binder pages that show one mission: title, description, a back button to the table
/// of contents and a start button.
/// </summary>
public abstract class DetailPage : MonoBehaviour
{
	protected static ILog logger = LogManager.GetLogger(typeof(DetailPage));

	public BombBinder BombBinder;
	public MissionIdentifierText TextTitle;
	public TextMeshPro TextDescription;
	public Selectable StartButton;
	public Selectable BackButton;

	protected Mission currentMission;
	protected int currentTOCIndex;
	protected int currentTOCPage;

	public virtual void Awake()
	{
		StartButton.OnInteract += StartMission;
		BackButton.OnInteract += OnExit;
		GetComponent<Selectable>().OnCancel += OnExit;
	}

	public abstract void SetMission(Mission mission, Selectable parent, int curToCIndex, int curTOCPage);

	protected virtual void ResetText()
	{
		currentMission = null;
		TextTitle.SetTerm("General/EMPTY");
		Localization.SetTerm("General/EMPTY", TextDescription.gameObject);
	}

	protected abstract bool StartMission();

	/// <summary>
	/// Back to the table of contents page the mission was chosen from.
	/// </summary>
	protected bool OnExit()
	{
		BombBinder.ShowTableOfContents();
		return false;
	}

	/// <summary>
	/// The page takes the binder's only slot; its back and start buttons sit side by side, start
	/// chosen first.
	/// </summary>
	protected void SetupSelectable(Selectable parent)
	{
		Selectable pageSelectable = GetComponent<Selectable>();
		parent.Children = new Selectable[] { pageSelectable };
		parent.LastSelectedChild = pageSelectable;
		pageSelectable.Parent = parent;

		pageSelectable.Children = new Selectable[] { BackButton, StartButton };
		pageSelectable.ChildRowLength = 2;
		pageSelectable.DefaultSelectableIndex = 1;
		pageSelectable.LastSelectedChild = null;
		BackButton.Parent = pageSelectable;
		StartButton.Parent = pageSelectable;
		pageSelectable.Init();
		pageSelectable.OnDrillTo();
	}
}
