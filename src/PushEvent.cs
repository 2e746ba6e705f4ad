/// <summary>
/// Raised when a button is pushed in.
/// </summary>
public delegate void PushEvent();
