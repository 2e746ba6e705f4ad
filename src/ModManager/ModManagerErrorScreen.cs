using System;
using TMPro;

/// <summary>
/// Tells why the mod manager cannot go on; Back leaves the mod manager.
/// </summary>
public class ModManagerErrorScreen : RootSelectableMenuScreen
{
	public TextMeshPro MessageText;
	public Selectable BackButton;
	public string Message;

	protected override void Awake()
	{
		base.Awake();
		BackButton.OnInteract = delegate
		{
			SceneManager.Instance.ModManagerState.ExitTransition();
			return true;
		};
	}

	/// <summary>
	/// Filled on entering: the screen is loaded before the caller sets what it shows.
	/// </summary>
	public override void EnterScreen(Action onComplete)
	{
		MessageText.text = Message;
		base.EnterScreen(onComplete);
	}
}
