// Stand-in for TextMeshPro's 3D text component (TextMeshPro): a TMP_Text whose sizes are world units.
namespace TMPro
{
	public class TextMeshPro : TMP_Text
	{
		/// <summary>
		/// In world space a font size of 10 gives one unit per em.
		/// </summary>
		protected override float EmSize(float size)
		{
			return size * 0.1f;
		}
	}
}
