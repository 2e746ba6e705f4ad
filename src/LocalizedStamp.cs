using UnityEngine;

/// <summary>
/// The stamp's word in the current language, for languages the stamp images don't spell.
/// </summary>
public class LocalizedStamp : MonoBehaviour
{
	public GameObject Text;

	public void ShowDefused()
	{
		Localization.SetTerm("BombBinder/stamp_Defused", Text);
	}

	public void ShowExploded()
	{
		Localization.SetTerm("BombBinder/stamp_Exploded", Text);
	}
}
