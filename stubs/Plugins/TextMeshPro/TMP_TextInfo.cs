// Stand-in for TextMeshPro's TMP_TextInfo: the result of laying a text out (characters and lines).
namespace TMPro
{
	public class TMP_TextInfo
	{
		public int characterCount;
		public int lineCount;
	}
}
