// Stand-in for TextMeshPro's UI text component (TextMeshProUGUI): a TMP_Text whose sizes are canvas pixels.
namespace TMPro
{
	[UnityEngine.RequireComponent(typeof(UnityEngine.RectTransform))]
	public class TextMeshProUGUI : TMP_Text
	{
		public TextMeshProUGUI()
		{
			m_width = 200f;
			m_height = 50f;
		}

		protected override float EmSize(float size)
		{
			return size;
		}
	}
}
