/// <summary>
/// Raised by a component on a strike. Returns true when the strike was the bomb's last.
/// </summary>
public delegate bool StrikeEvent(BombComponent source);
