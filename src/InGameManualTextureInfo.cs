/*
 * Asset holding a manual's language code, version and revision strings.
 */
using UnityEngine;

public class InGameManualTextureInfo : ScriptableObject
{
    public string LanguageCode;
    public string ManualVersion;
    public string ManualRevision;
}
