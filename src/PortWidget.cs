using System.Collections.Generic;

/// <summary>
/// A plate of ports; each port type is on it or not.
/// </summary>
public class PortWidget : Widget
{
	public enum PortType
	{
		Audio,
		Ethernet,
		HDMI,
		Parallel,
		Serial,
		USB
	}

	public List<PortType> Ports { get; protected set; }

	public override void Init(System.Random rand)
	{
		Ports = new List<PortType>();
		foreach (PortType port in System.Enum.GetValues(typeof(PortType)))
		{
			if (rand.Next(2) == 0)
			{
				Ports.Add(port);
			}
		}
	}
}
