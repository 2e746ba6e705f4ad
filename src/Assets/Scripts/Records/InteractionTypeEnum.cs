namespace Assets.Scripts.Records
{
    /// <summary>
    /// How the player acted on a component when it struck.
    /// </summary>
    public enum InteractionTypeEnum
    {
        PushButton,
        BigButton,
        CutWire,
        Needy
    }
}
