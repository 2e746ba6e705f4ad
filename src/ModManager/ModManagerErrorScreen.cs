using TMPro;

/// <summary>
/// Tells why the mod manager cannot go on; Back leaves the mod manager.
/// </summary>
public class ModManagerErrorScreen : MenuScreen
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

	public override void Load()
	{
		base.Load();
		MessageText.text = Message;
	}
}
