using BombGame;

/// <summary>
/// A lever that stays down while held and springs back when let go.
/// </summary>
public class SpringedSwitch : InteractiveObject
{
	public VoidDelegate OnPush;
	public VoidDelegate OnRelease;

	public override void Interact()
	{
		base.Interact();
		if (OnPush != null)
		{
			OnPush();
		}
	}

	public override void InteractEnded()
	{
		if (isInteracting && OnRelease != null)
		{
			OnRelease();
		}
		base.InteractEnded();
	}
}
