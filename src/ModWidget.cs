/// <summary>
/// Puts a mod's KMWidget among the bomb's widgets: the game tells it when the lights come on.
/// </summary>
public class ModWidget : Widget
{
	public override void Init(System.Random rand)
	{
	}

	public override void Activate()
	{
		KMWidget proxy = GetComponent<KMWidget>();
		if (proxy.OnWidgetActivate != null)
		{
			proxy.OnWidgetActivate();
		}
	}
}
