/// <summary>
/// A battery holder with one or two batteries.
/// </summary>
public class BatteryWidget : Widget
{
	public int BatteryCount { get; protected set; }

	public override void Init(System.Random rand)
	{
		BatteryCount = rand.Next(1, 3);
	}
}
