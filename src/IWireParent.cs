/// <summary>
/// A module that owns snippable wires and judges each cut.
/// </summary>
public interface IWireParent
{
	void WireSnipped(int wireIndex);
}
