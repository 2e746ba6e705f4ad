// Stand-in for I2 Localization's Localize component: translates its term into the text (or object) of the component beside it, again whenever the term, a parameter or the language changes, running its callback and event first.
using UnityEngine;
using UnityEngine.Events;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		/// <summary>
		/// Set while a component localizes, so its callback can read and change the translations.
		/// </summary>
		public static string MainTranslation;
		public static string SecondaryTranslation;
		public static string CallBackTerm;
		public static string CallBackSecondaryTerm;
		public static Localize CurrentLocalizeComponent;

		[SerializeField]
		public string mTerm = string.Empty;
		[SerializeField]
		public string mTermSecondary = string.Empty;

		public string FinalTerm;
		public string FinalSecondaryTerm;

		public bool IgnoreRTL;
		public int MaxCharactersInRTL;
		public bool IgnoreNumbersInRTL = true;
		public bool AllowLocalizedParameters = true;
		public bool AlwaysForceLocalize;

		public EventCallback LocalizeCallBack = new EventCallback();
		public UnityEvent LocalizeEvent = new UnityEvent();

		public string LastLocalizedLanguage;

		protected ILocalizeTarget mLocalizeTarget;

		public string Term
		{
			get { return mTerm; }
			set { SetTerm(value); }
		}

		protected virtual void Awake()
		{
			LocalizationManager.AddLiveComponent(this);
			FindTarget();
		}

		protected virtual void OnEnable()
		{
			OnLocalize();
		}

		protected virtual void OnDestroy()
		{
			LocalizationManager.RemoveLiveComponent(this);
		}

		public void SetTerm(string primary)
		{
			if (!string.IsNullOrEmpty(primary))
			{
				FinalTerm = mTerm = primary;
			}
			OnLocalize(true);
		}

		public void SetTerm(string primary, string secondary)
		{
			if (!string.IsNullOrEmpty(primary))
			{
				FinalTerm = mTerm = primary;
			}
			FinalSecondaryTerm = mTermSecondary = secondary;
			OnLocalize(true);
		}

		public bool FindTarget()
		{
			if (mLocalizeTarget != null && mLocalizeTarget.IsValid(this))
			{
				return true;
			}
			mLocalizeTarget = LocalizationManager.CreateTarget(this);
			return mLocalizeTarget != null;
		}

		public void GetFinalTerms(out string primaryTerm, out string secondaryTerm)
		{
			primaryTerm = string.Empty;
			secondaryTerm = string.Empty;
			if (FindTarget())
			{
				mLocalizeTarget.GetFinalTerms(this, mTerm, mTermSecondary, out primaryTerm, out secondaryTerm);
			}
			if (!string.IsNullOrEmpty(mTerm))
			{
				primaryTerm = mTerm;
			}
			if (!string.IsNullOrEmpty(mTermSecondary))
			{
				secondaryTerm = mTermSecondary;
			}
			primaryTerm = primaryTerm != null ? primaryTerm.Trim() : string.Empty;
			secondaryTerm = secondaryTerm != null ? secondaryTerm.Trim() : string.Empty;
		}

		/// <summary>
		/// Translates the term and hands the result to the target. Skipped when inactive or already
		/// done for the current language, unless forced.
		/// </summary>
		public void OnLocalize(bool Force = false)
		{
			if (!Force && (!enabled || gameObject == null || !gameObject.activeInHierarchy))
			{
				return;
			}
			string language = LocalizationManager.CurrentLanguageCode;
			if (string.IsNullOrEmpty(language))
			{
				return;
			}
			bool hasCallback = LocalizeCallBack != null && LocalizeCallBack.HasCallback();
			if (!AlwaysForceLocalize && !Force && !hasCallback && LastLocalizedLanguage == language)
			{
				return;
			}
			LastLocalizedLanguage = language;

			if (string.IsNullOrEmpty(FinalTerm))
			{
				GetFinalTerms(out FinalTerm, out FinalSecondaryTerm);
			}
			if (!hasCallback && string.IsNullOrEmpty(FinalTerm) && string.IsNullOrEmpty(FinalSecondaryTerm))
			{
				return;
			}

			CallBackTerm = FinalTerm;
			CallBackSecondaryTerm = FinalSecondaryTerm;
			MainTranslation = string.IsNullOrEmpty(FinalTerm) || FinalTerm == "-" ? null : LocalizationManager.GetTranslation(FinalTerm, false);
			SecondaryTranslation = string.IsNullOrEmpty(FinalSecondaryTerm) || FinalSecondaryTerm == "-" ? null : LocalizationManager.GetTranslation(FinalSecondaryTerm, false);

			CurrentLocalizeComponent = this;
			// The callback and event may change the translations (e.g. fill in placeholders).
			if (LocalizeCallBack != null)
			{
				LocalizeCallBack.Execute(this);
			}
			LocalizeEvent.Invoke();
			LocalizationManager.ApplyLocalizationParams(ref MainTranslation, gameObject, AllowLocalizedParameters);

			if (!FindTarget())
			{
				CurrentLocalizeComponent = null;
				return;
			}
			bool applyRTL = LocalizationManager.IsRight2Left && !IgnoreRTL;
			if (MainTranslation != null && applyRTL && mLocalizeTarget.AllowMainTermToBeRTL() && MainTranslation.Length > 0)
			{
				MainTranslation = LocalizationManager.ApplyRTLfix(MainTranslation, MaxCharactersInRTL, IgnoreNumbersInRTL);
			}
			if (SecondaryTranslation != null && applyRTL && mLocalizeTarget.AllowSecondTermToBeRTL() && SecondaryTranslation.Length > 0)
			{
				SecondaryTranslation = LocalizationManager.ApplyRTLfix(SecondaryTranslation);
			}
			mLocalizeTarget.DoLocalize(this, MainTranslation, SecondaryTranslation);
			CurrentLocalizeComponent = null;
		}

		/// <summary>
		/// Finds the object a translation names: a Resources asset of that name (or path).
		/// </summary>
		public T FindTranslatedObject<T>(string value) where T : UnityEngine.Object
		{
			if (string.IsNullOrEmpty(value))
			{
				return null;
			}
			return Resources.Load<T>(value);
		}
	}
}
