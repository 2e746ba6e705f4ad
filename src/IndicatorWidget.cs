/*
 * In Init, picks a label from the eleven names and a lit state, both from the shared random
 * source. Activate later puts them on screen.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// A labelled indicator light, lit or unlit.
/// </summary>
public class IndicatorWidget : Widget
{
	public static readonly string[] Labels = { "ARM", "AUX", "COM", "DET", "KEY", "LAB", "MIC", "NET", "PWR", "REF", "SYS" };

	public TextMeshPro Text;

	public GameObject LitLight;

	public string Label { get; protected set; }

	public bool IsOn { get; protected set; }

	public override void Init(System.Random rand)
	{
		Label = Labels[rand.Next(Labels.Length)];
		// Next(2) gives 0 or 1, so the light is lit about half the time.
		IsOn = rand.Next(2) == 0;
	}

	public override void Activate()
	{
		Text.text = Label;
		LitLight.SetActive(IsOn);
	}
}
