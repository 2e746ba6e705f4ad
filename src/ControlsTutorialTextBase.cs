using TMPro;
using UnityEngine;

/// <summary>
/// Instruction texts of a controls tutorial: the text for the current step fades in, the others
/// fade out, at FadeSpeed alpha per second.
/// </summary>
public abstract class ControlsTutorialTextBase : MonoBehaviour
{
	public float FadeSpeed = 3f;

	protected bool paused;

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	protected void SetTextInvisible(TextMeshPro text)
	{
		if (text == null)
		{
			return;
		}
		Color color = text.color;
		color.a = 0f;
		text.color = color;
		text.gameObject.SetActive(false);
	}

	protected void FadeInText(TextMeshPro text)
	{
		if (text == null)
		{
			return;
		}
		text.gameObject.SetActive(true);
		Color color = text.color;
		color.a = Mathf.Min(1f, color.a + FadeSpeed * Time.deltaTime);
		text.color = color;
	}

	protected void FadeOutText(TextMeshPro text)
	{
		if (text == null || !text.gameObject.activeSelf)
		{
			return;
		}
		Color color = text.color;
		color.a = Mathf.Max(0f, color.a - FadeSpeed * Time.deltaTime);
		text.color = color;
		if (color.a <= 0f)
		{
			text.gameObject.SetActive(false);
		}
	}
}
