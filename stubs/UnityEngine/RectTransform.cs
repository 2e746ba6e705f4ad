// Stand-in for UnityEngine.RectTransform: a Transform with a rectangle laid out by anchors, size delta and pivot inside its parent's rectangle.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		[SerializeField]
		private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);

		[SerializeField]
		private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);

		[SerializeField]
		private Vector2 m_SizeDelta = new Vector2(100f, 100f);

		[SerializeField]
		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set { m_AnchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set { m_AnchorMax = value; }
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
			set { m_Pivot = value; }
		}

		/// <summary>
		/// The pivot's offset from the reference point its anchors give in the parent's rectangle.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get
			{
				Vector3 local = localPosition;
				Vector2 reference = AnchorReference();
				return new Vector2(local.x - reference.x, local.y - reference.y);
			}
			set
			{
				Vector2 reference = AnchorReference();
				localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
			}
		}

		/// <summary>
		/// In local space, around the pivot. A root screen-space canvas has the screen's size.
		/// </summary>
		public Rect rect
		{
			get
			{
				Vector2 size;
				if (IsScreenCanvas())
				{
					size = new Vector2(Screen.width, Screen.height);
					return new Rect(-size.x * 0.5f, -size.y * 0.5f, size.x, size.y);
				}
				Rect parentRect = ParentRect();
				size = new Vector2(parentRect.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, parentRect.height * (anchorMax.y - anchorMin.y) + sizeDelta.y);
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}

		/// <summary>
		/// Sets sizeDelta so that the rectangle's size along axis becomes size with the anchors as they are.
		/// </summary>
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Rect parentRect = ParentRect();
			Vector2 delta = sizeDelta;
			if (axis == Axis.Horizontal)
			{
				delta.x = size - parentRect.width * (anchorMax.x - anchorMin.x);
			}
			else
			{
				delta.y = size - parentRect.height * (anchorMax.y - anchorMin.y);
			}
			sizeDelta = delta;
		}

		private bool IsScreenCanvas()
		{
			Canvas canvas = GetComponent<Canvas>();
			return canvas != null && canvas.renderMode != RenderMode.WorldSpace && canvas.isRootCanvas;
		}

		private Rect ParentRect()
		{
			RectTransform parentRect = parent as RectTransform;
			return parentRect != null ? parentRect.rect : new Rect(0f, 0f, 0f, 0f);
		}

		private Vector2 AnchorReference()
		{
			Rect parentRect = ParentRect();
			float x = parentRect.x + parentRect.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x);
			float y = parentRect.y + parentRect.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y);
			return new Vector2(x, y);
		}
	}
}
