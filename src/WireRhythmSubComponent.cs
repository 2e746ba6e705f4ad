/// <summary>
/// Marks the SnippableWire on the same object as snipped when the part is interacted with, and
/// restores it on reset.
/// </summary>
public class WireRhythmSubComponent : RhythmSubComponent
{
    protected override void HandleInteraction()
    {
        GetComponent<SnippableWire>().Snipped = true;
    }

    protected override void HandleReset()
    {
        GetComponent<SnippableWire>().Snipped = false;
    }
}
