// Stand-in for UnityEngine.UI.Button: a click on an interactable, active button invokes onClick's listeners.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : UIBehaviour, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		[SerializeField]
		private bool m_Interactable = true;

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			if (isActiveAndEnabled && interactable && GroupsAllowInteraction())
			{
				onClick.Invoke();
			}
		}

		/// <summary>
		/// As Unity's Selectable: a CanvasGroup on the button or above it that is not interactable blocks the click.
		/// </summary>
		private bool GroupsAllowInteraction()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable)
				{
					return false;
				}
			}
			return true;
		}
	}
}
