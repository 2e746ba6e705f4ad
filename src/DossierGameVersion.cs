/*
 * At Start, shows the build version and sets the GAME_VERSION localization parameter to it. If the
 * version is null or empty, the parameter gets the not-available term instead.
 */
using Assets.Scripts;
using UnityEngine;

public class DossierGameVersion : MonoBehaviour
{
	public TMPro.TextMeshPro BombManualVersionText;

	public TMPro.TextMeshPro GameVersionText;

	private void Start()
	{
		string fullGameVersion = BuildInfoManager.Instance.BuildInfo.Version;
		GameVersionText.text = fullGameVersion;
		GameVersionText.gameObject.SetActive(value: true);
		if (!string.IsNullOrEmpty(fullGameVersion))
		{
			Localization.SetParameter("GAME_VERSION", fullGameVersion, GameVersionText.gameObject);
		}
		else
		{
			Localization.SetParameter("GAME_VERSION", "Dossier/label_notAvailable", GameVersionText.gameObject);
		}
	}
}
