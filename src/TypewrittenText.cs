using log4net;
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Reveals a TextMeshPro string one character at a time with slightly random timing and a key sound
/// per character.
/// </summary>
public class TypewrittenText : MonoBehaviour
{
	public float LetterDuration = 0.08f;
	public float MaxRandomDurationModifier = 0.02f;

	protected TextMeshPro textMesh;
	protected string fullText = string.Empty;
	protected Coroutine routine;
	protected float[] letterDurations;
	protected float maxFontSize;

	protected static ILog logger = LogManager.GetLogger(typeof(TypewrittenText));

	public string FullText
	{
		get
		{
			return fullText;
		}
		set
		{
			Cancel();
			fullText = value;
		}
	}

	private void Awake()
	{
		textMesh = GetComponent<TextMeshPro>();
		// The authored text is kept as the text to reveal, and the mesh starts out empty and
		// hidden.
		fullText = textMesh.text;
		textMesh.text = string.Empty;
		textMesh.enabled = false;
		maxFontSize = textMesh.fontSizeMax;
        // Add a callback to replace the text once it has been localized, instead of assigning it first.
        I2.Loc.Localize loc = GetComponent<I2.Loc.Localize>();
		if (loc != null)
		{
			// I2 calls this method by name, so renaming ReplaceTextAfterLocalization breaks
			// localization silently.
			loc.LocalizeCallBack = new I2.Loc.EventCallback() { Target = this, MethodName = "ReplaceTextAfterLocalization" };
		}		
	}

	// Replace the text that should be revealed with the localized version instead of the default version.
	public void ReplaceTextAfterLocalization()
	{
		string text = Localization.MainTranslation;
		// Records whether the text was fully shown so that a change of language can show the new
		// text at once.
		bool wasShown = textMesh.enabled && textMesh.text != null && textMesh.text.Equals(fullText);
		if (Localization.IsCurrentLanguageRTL())
		{
			text = Localization.ApplyRTLFix(Localization.MainTranslation);
			text = Localization.ReverseWord(text);
		}
		if (text == null)
		{
			// It's possible that the Localizue Component doesn't set the Main Translation field.
			// In that case, set the text from the CallBackTerm.  This is a kludge.
			text = Localization.CallBackTerm;
		}
		// Setting FullText cancels any typing that is still running.
		FullText = text;
		// Turn on auto-sizing to find the font size that fits all of the text at the maximum font size
		// being used.  Then, turn auto-sizing off and keep the font size found.
		textMesh.enableAutoSizing = true;
		textMesh.fontSizeMax = maxFontSize;
        textMesh.GetTextInfo(FullText);
		float size = textMesh.fontSize;
		textMesh.enableAutoSizing = false;
		textMesh.fontSize = size;

		if (wasShown)
		{
			ImmediatelyShowText();
		}
	}

	[ContextMenu("Type Text")]
	public float TypeText(float delay = 0)
	{
		var totalTime = 0f;
		letterDurations = new float[fullText.Length];
		for (int i = 0; i < letterDurations.Length; i++)
		{
			// Each character takes between 0.06 and 0.10 seconds with the defaults (0.08 plus or
			// minus 0.02).
			var letterDuration = LetterDuration + Random.Range(-1f, 1f) * MaxRandomDurationModifier;
			letterDurations[i] = letterDuration;
			totalTime += letterDuration;
		}
		Cancel();
		textMesh.text = string.Empty;
		textMesh.enabled = true;
		routine = StartCoroutine(TypeRoutine(delay));
		// The return value is the full typing time, not counting the delay argument.
		return totalTime;
	}

	protected IEnumerator TypeRoutine(float delay)
	{
		var characters = fullText.ToCharArray();
		
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}

		for (int i = 0; i < characters.Length; i++)
		{
			// Reads letterDurations, so TypeRoutine must only run after TypeText has filled that
			// array.
			textMesh.text += characters[i];
			PlaySound();
			yield return new WaitForSeconds(letterDurations[i]);
		}
		routine = null;
	}

	public void Cancel()
	{
		if (routine != null)
		{
			StopCoroutine(routine);
			routine = null;
		}
	}

	public void ImmediatelyShowText()
	{
		Cancel();
		textMesh.enabled = true;
		textMesh.text = FullText;
	}

	public void PlaySound() {
		DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("TypewriterKey", transform);
	}
}
