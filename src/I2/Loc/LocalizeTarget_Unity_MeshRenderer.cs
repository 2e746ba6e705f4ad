/*
 * Registers a localization target for MeshRenderer so a Localize component can swap the main
 * texture of the renderer's material by language. The primary term is the current texture's name
 * and no secondary term is used; DoLocalize looks up the translated Texture and assigns it.
 */
using UnityEngine;

namespace I2.Loc
{
	public class LocalizeTarget_Unity_MeshRenderer : LocalizeTarget<MeshRenderer>
	{
		#region Register

		static LocalizeTarget_Unity_MeshRenderer()
		{
			AutoRegister();
		}

		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
		static void AutoRegister()
		{
			LocalizationManager.RegisterTarget(new LocalizeTargetDesc_Type<MeshRenderer, LocalizeTarget_Unity_MeshRenderer>()
			{ 
				Name = "MeshRenderer", Priority = 200 
			});
		}
		#endregion


		public override eTermType GetPrimaryTermType (Localize cmp) { return eTermType.Texture; }
		public override eTermType GetSecondaryTermType ( Localize cmp ) { return eTermType.Text; }
		public override bool CanUseSecondaryTerm () { return false;  }
		public override bool AllowMainTermToBeRTL   () { return false; }
		public override bool AllowSecondTermToBeRTL () { return false; }

		public override void GetFinalTerms(Localize cmp, string Main, string Secondary, out string primaryTerm, out string secondaryTerm)
		{
			
			Material m = GetMaterialRef(cmp);
			// With no material, no texture or an unnamed texture, the primary term is empty.
			if(m!=null && m.mainTexture!=null && !string.IsNullOrEmpty(m.mainTexture.name))
				primaryTerm = m.mainTexture.name;
			else primaryTerm = string.Empty;
			
			secondaryTerm = string.Empty;
		}

		public override void DoLocalize (Localize cmp, string mainTranslation, string secondaryTranslation)
		{			
			Material m = GetMaterialRef(cmp);
			Texture tex = m != null ? m.mainTexture : null;

			// Reassigns only for a non-empty translation that differs from the current texture's
			// name, so localizing again with the same language leaves the material untouched.
			if (!string.IsNullOrEmpty(mainTranslation) && m!=null)
				if (tex==null || tex.name!=mainTranslation)
					m.mainTexture = cmp.FindTranslatedObject<Texture> (mainTranslation);		
		}

		protected Material GetMaterialRef(Localize cmp)
		{
            // The shared material is the one used by every renderer that references it, so the
            // swap shows on all of them.
            return mTarget.sharedMaterial;  // Only modifies the shared material
		}
	}
}
