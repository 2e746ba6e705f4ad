/*
 * Scrolls a TextMeshPro block vertically by writing an offset into its materials, which are
 * clipped to the band between ClipBottom and ClipTop. The text scrolls slowly on its own, and
 * analog vertical input takes over speed and direction; auto-scroll comes back one second after
 * input stops. Update moves the offset and wraps it at both ends, and LateUpdate writes it into
 * every tracked material.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Input;
using TMPro;

namespace Assets.Scripts.DossierMenu
{
	public class TextScroller : MonoBehaviour 
	{
		[Tooltip("Amount that analog input (e.g. controller) is scaled by.")]
		public float ScrollSpeedInputScale = 0.75f;
		[Tooltip("Global scale factor for scrolling speed. e.g. lower for Credits, higher for licenses.")]
		public float ScrollSpeedModifier;
		public TextMeshPro Text;
		public float ClipTop;
		public float ClipBottom;

		/// <summary>
		/// Maps each shared font material to the material that gets clip and offset values; Reset
		/// clears it so the next UpdateMaterial sets them up again.
		/// </summary>
		protected Dictionary<Material, Material> materialInstanceDictionary = new Dictionary<Material, Material>();

		protected static readonly float MIN_OFFSET = -0.1f;
		protected static readonly float PAUSE_TIME = 1f;
		protected static readonly float AUTO_SCROLL_SPEED = 0.1f;

		protected float currentScrollSpeed;
		protected float offsetY;
		protected float pauseTimer;

		public void Reset()
		{
			offsetY = MIN_OFFSET;
			currentScrollSpeed = AUTO_SCROLL_SPEED;

			materialInstanceDictionary.Clear();
			
			UpdateMaterial();
		}

		public void HandleAnalog(InteractiveObject interactiveObject, float horizontal, float vertical)
		{
			// Input within the 0.2 dead zone counts as none; for example, vertical 0.8 gives speed
			// 0.6 and restarts the one-second pause, during which the text holds still.
			if (Mathf.Abs(vertical) > 0.2f)
			{
				currentScrollSpeed = vertical * ScrollSpeedInputScale;
				pauseTimer = PAUSE_TIME;
			}
			else if (pauseTimer <= 0)
			{
				currentScrollSpeed = AUTO_SCROLL_SPEED;
			}
			else
			{
				currentScrollSpeed = 0;
			}
		}

		protected void Update()
		{
			float deltaTime = Time.deltaTime;

			offsetY += currentScrollSpeed * ScrollSpeedModifier * deltaTime;

			if(pauseTimer > 0)
			{
				pauseTimer -= deltaTime;
			}

			// Scrolling past the text height plus 0.2 restarts from MIN_OFFSET through Reset, and
			// scrolling back above MIN_OFFSET jumps to height plus 0.05, so the text wraps both
			// ways.
			if(offsetY > (Text.bounds.size.y + 0.2f))
			{
				Reset();
			}
			else if(offsetY < MIN_OFFSET)
			{
				offsetY = Text.bounds.size.y + 0.05f;
			}
		}

		protected void LateUpdate()
		{
			UpdateMaterial();
		}

		protected void UpdateMaterial()
		{
			Text.SetMaterialDirty();

			if (!materialInstanceDictionary.ContainsKey(Text.fontSharedMaterial))
			{
				Material newMat = Text.fontMaterial;

				newMat.SetFloat("_MaskSoftnessY", 0.02f);
				// The huge x range means only the vertical band clips anything.
				newMat.SetColor("_ClipRect", new Color(-32767f, ClipBottom, 32767f, ClipTop));
				newMat.name += " TextScroller";
				Text.material = newMat;

				materialInstanceDictionary.Add(Text.fontSharedMaterial, newMat);
			}

			TMP_SubMesh[] subMeshes = Text.gameObject.GetComponentsInChildren<TMP_SubMesh>();
			foreach(TMP_SubMesh subMesh in subMeshes)
			{
				if(subMesh.sharedMaterial != null && !materialInstanceDictionary.ContainsKey(subMesh.sharedMaterial))
				{
					// A sub-mesh's shared material is edited in place rather than instanced, and
					// it maps to itself in the dictionary.
					Material newMat = subMesh.sharedMaterial;
					newMat.SetFloat("_MaskSoftnessY", 0.02f);
					newMat.SetColor("_ClipRect", new Color(-32767f, ClipBottom, 32767f, ClipTop));

					materialInstanceDictionary.Add(subMesh.sharedMaterial, newMat);
				}
			}

			// The offset is written every frame to every tracked material, including sub-meshes
			// added since the last frame.
			foreach (Material material in materialInstanceDictionary.Values)
			{
				material.SetFloat("_VertexOffsetY", offsetY);
			}
		}
	}
}
