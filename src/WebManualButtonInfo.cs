/// <summary>
/// Pairs a manual element id to scroll to with the button label shown for it.
/// </summary>
public struct WebManualButtonInfo
{
    public readonly string AnchorLink;
    public readonly string LabelText;

    public WebManualButtonInfo(string anchorLink, string labelText)
    {
        this.AnchorLink = anchorLink;
        this.LabelText = labelText;
    }
}
