// Stand-in for I2 Localization's localize targets (ILocalizeTarget, LocalizeTarget<T>, their descriptors): how a Localize component puts a translation on a component beside it.
using System;
using UnityEngine;

namespace I2.Loc
{
	public abstract class ILocalizeTarget
	{
		public abstract bool IsValid(Localize cmp);
		public abstract eTermType GetPrimaryTermType(Localize cmp);
		public abstract eTermType GetSecondaryTermType(Localize cmp);
		public abstract bool CanUseSecondaryTerm();
		public abstract bool AllowMainTermToBeRTL();
		public abstract bool AllowSecondTermToBeRTL();
		public abstract void GetFinalTerms(Localize cmp, string Main, string Secondary, out string primaryTerm, out string secondaryTerm);
		public abstract void DoLocalize(Localize cmp, string mainTranslation, string secondaryTranslation);
	}

	public abstract class LocalizeTarget<T> : ILocalizeTarget where T : UnityEngine.Object
	{
		public T mTarget;

		public override bool IsValid(Localize cmp)
		{
			return mTarget != null;
		}
	}

	public abstract class ILocalizeTargetDescriptor
	{
		public string Name;
		public int Priority;

		public abstract bool CanLocalize(Localize cmp);
		public abstract ILocalizeTarget CreateTarget(Localize cmp);
	}

	/// <summary>
	/// Describes a target that localizes a component of type T with a G.
	/// </summary>
	public class LocalizeTargetDesc_Type<T, G> : ILocalizeTargetDescriptor where T : Component where G : LocalizeTarget<T>, new()
	{
		public override bool CanLocalize(Localize cmp)
		{
			return cmp.GetComponent<T>() != null;
		}

		public override ILocalizeTarget CreateTarget(Localize cmp)
		{
			T target = cmp.GetComponent<T>();
			if (target == null)
			{
				return null;
			}
			G localizeTarget = new G();
			localizeTarget.mTarget = target;
			return localizeTarget;
		}
	}
}
