// Stand-in for UnityEngine.UI.GridLayoutGroup: marks children laid out in a grid by sibling order.
namespace UnityEngine.UI
{
	public class GridLayoutGroup : LayoutGroup
	{
	}
}
