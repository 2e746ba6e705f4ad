using Assets.Scripts.Mods;
using TMPro;
using UnityEngine;

/// <summary>
/// One mod in a list of the mod manager: its title, the switch that turns it on or off (in the
/// list of installed mods) and the button that opens it. Its buttons are children of the screen's
/// Selectable.
/// </summary>
public class ModEntry : MonoBehaviour
{
	public TextMeshPro TitleText;
	public ToggleSwitch EnabledSwitch;
	public Selectable OpenButton;
	public float Height;

	/// <summary>
	/// Shows the mod as the given row of the list.
	/// </summary>
	public void Setup(ModInfo mod, int row, Selectable screen)
	{
		transform.localPosition = new Vector3(0f, -Height * row, 0f);
		TitleText.text = mod.Title;
		EnabledSwitch.GetComponent<Selectable>().Parent = screen;
		OpenButton.Parent = screen;
	}
}
