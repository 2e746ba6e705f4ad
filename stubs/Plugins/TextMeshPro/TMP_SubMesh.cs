// Stand-in for TextMeshPro's TMP_SubMesh: the extra mesh a text uses for fallback-font glyphs; keeps its material.
using UnityEngine;

namespace TMPro
{
	public class TMP_SubMesh : MonoBehaviour
	{
		[SerializeField]
		private Material m_sharedMaterial;

		public Material sharedMaterial
		{
			get { return m_sharedMaterial; }
			set { m_sharedMaterial = value; }
		}
	}
}
