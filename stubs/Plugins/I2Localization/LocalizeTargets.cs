// Stand-in for I2 Localization's built-in text targets: TextMeshPro texts, TextMesh and UI Text.
using TMPro;
using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// A target whose term is its component's text; the three text types share no interface, so each
	/// says how its text is read and written.
	/// </summary>
	public abstract class LocalizeTextTarget<T> : LocalizeTarget<T> where T : Object
	{
		protected abstract string Text { get; set; }

		public override eTermType GetPrimaryTermType(Localize cmp) { return eTermType.Text; }
		public override eTermType GetSecondaryTermType(Localize cmp) { return eTermType.Font; }
		public override bool CanUseSecondaryTerm() { return true; }
		public override bool AllowMainTermToBeRTL() { return true; }
		public override bool AllowSecondTermToBeRTL() { return false; }

		public override void GetFinalTerms(Localize cmp, string Main, string Secondary, out string primaryTerm, out string secondaryTerm)
		{
			primaryTerm = mTarget != null ? Text : null;
			secondaryTerm = string.Empty;
		}

		public override void DoLocalize(Localize cmp, string mainTranslation, string secondaryTranslation)
		{
			if (mainTranslation != null && Text != mainTranslation)
			{
				Text = mainTranslation;
			}
		}
	}

	public class LocalizeTarget_TextMeshPro_Label : LocalizeTextTarget<TMP_Text>
	{
		protected override string Text { get { return mTarget.text; } set { mTarget.text = value; } }
	}

	public class LocalizeTarget_UnityStandard_TextMesh : LocalizeTextTarget<TextMesh>
	{
		protected override string Text { get { return mTarget.text; } set { mTarget.text = value; } }
	}

	public class LocalizeTarget_UnityUI_Text : LocalizeTextTarget<UnityEngine.UI.Text>
	{
		protected override string Text { get { return mTarget.text; } set { mTarget.text = value; } }
	}
}
