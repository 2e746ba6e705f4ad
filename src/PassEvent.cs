/// <summary>
/// Raised by a component when it is solved. Returns true when the pass solved the whole bomb.
/// </summary>
public delegate bool PassEvent(BombComponent source);
