using Assets.Scripts.UserManagement;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the signed-in user's name on the title screen and follows user changes.
/// </summary>
public class CurrentProfileHUD : MonoBehaviour
{
	public TextMeshPro ProfileName;

	protected void Awake()
	{
		UserManager.OnUserChanged += HandleChangeUser;
		UserManager.OnUserPropertiesChanged += HandleChangeUser;
		HandleChangeUser((UserManager.Instance != null) ? UserManager.Instance.CurrentUser : null);
	}

	protected void OnDestroy()
	{
		UserManager.OnUserChanged -= HandleChangeUser;
		UserManager.OnUserPropertiesChanged -= HandleChangeUser;
	}

	public void HandleChangeUser(User user)
	{
		ProfileName.text = (user != null) ? user.Name : string.Empty;
	}
}
