// Stand-in for I2 Localization's built-in text targets: TextMeshPro texts, TextMesh and UI Text.
using TMPro;
using UnityEngine;

namespace I2.Loc
{
	public class LocalizeTarget_TextMeshPro_Label : LocalizeTarget<TMP_Text>
	{
		public override eTermType GetPrimaryTermType(Localize cmp) { return eTermType.Text; }
		public override eTermType GetSecondaryTermType(Localize cmp) { return eTermType.Font; }
		public override bool CanUseSecondaryTerm() { return true; }
		public override bool AllowMainTermToBeRTL() { return true; }
		public override bool AllowSecondTermToBeRTL() { return false; }

		public override void GetFinalTerms(Localize cmp, string Main, string Secondary, out string primaryTerm, out string secondaryTerm)
		{
			primaryTerm = mTarget != null ? mTarget.text : null;
			secondaryTerm = string.Empty;
		}

		public override void DoLocalize(Localize cmp, string mainTranslation, string secondaryTranslation)
		{
			if (mainTranslation != null && mTarget.text != mainTranslation)
			{
				mTarget.text = mainTranslation;
			}
		}
	}

	public class LocalizeTarget_UnityStandard_TextMesh : LocalizeTarget<TextMesh>
	{
		public override eTermType GetPrimaryTermType(Localize cmp) { return eTermType.Text; }
		public override eTermType GetSecondaryTermType(Localize cmp) { return eTermType.Font; }
		public override bool CanUseSecondaryTerm() { return true; }
		public override bool AllowMainTermToBeRTL() { return true; }
		public override bool AllowSecondTermToBeRTL() { return false; }

		public override void GetFinalTerms(Localize cmp, string Main, string Secondary, out string primaryTerm, out string secondaryTerm)
		{
			primaryTerm = mTarget != null ? mTarget.text : null;
			secondaryTerm = string.Empty;
		}

		public override void DoLocalize(Localize cmp, string mainTranslation, string secondaryTranslation)
		{
			if (mainTranslation != null && mTarget.text != mainTranslation)
			{
				mTarget.text = mainTranslation;
			}
		}
	}

	public class LocalizeTarget_UnityUI_Text : LocalizeTarget<UnityEngine.UI.Text>
	{
		public override eTermType GetPrimaryTermType(Localize cmp) { return eTermType.Text; }
		public override eTermType GetSecondaryTermType(Localize cmp) { return eTermType.Font; }
		public override bool CanUseSecondaryTerm() { return true; }
		public override bool AllowMainTermToBeRTL() { return true; }
		public override bool AllowSecondTermToBeRTL() { return false; }

		public override void GetFinalTerms(Localize cmp, string Main, string Secondary, out string primaryTerm, out string secondaryTerm)
		{
			primaryTerm = mTarget != null ? mTarget.text : null;
			secondaryTerm = string.Empty;
		}

		public override void DoLocalize(Localize cmp, string mainTranslation, string secondaryTranslation)
		{
			if (mainTranslation != null && mTarget.text != mainTranslation)
			{
				mTarget.text = mainTranslation;
			}
		}
	}
}
