// Stand-in for UnityEngine.UI.LayoutGroup: the base of the layout groups; children keep the places they are given.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
	}
}
