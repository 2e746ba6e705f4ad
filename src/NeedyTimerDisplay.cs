using TMPro;
using UnityEngine;

/// <summary>
/// The needy timer's two-digit readout; blank while off.
/// </summary>
public class NeedyTimerDisplay : MonoBehaviour
{
	public TextMeshPro Text;

	protected bool on = true;
	protected int displayValue;

	public bool On
	{
		get { return on; }
		set
		{
			on = value;
			Refresh();
		}
	}

	public int DisplayValue
	{
		get { return displayValue; }
		set
		{
			displayValue = value;
			Refresh();
		}
	}

	protected void Refresh()
	{
		Text.text = on ? displayValue.ToString("00") : string.Empty;
	}
}
