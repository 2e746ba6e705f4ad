// Stand-in for UnityEngine.UI.HorizontalLayoutGroup: marks children laid out in a row by sibling order.
namespace UnityEngine.UI
{
	public class HorizontalLayoutGroup : LayoutGroup
	{
	}
}
