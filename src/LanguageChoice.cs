/// <summary>
/// Describes one language option as a code, a display name, and a beta flag.
/// </summary>
public struct LanguageChoice
{
  public string Code;
  public string DisplayName;
  public bool IsBeta;
}
