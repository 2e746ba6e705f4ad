// Stand-in for UnityEngine.Canvas: the root of a UI; keeps its render mode and camera (draws nothing).
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		[SerializeField]
		private RenderMode m_RenderMode;

		[SerializeField]
		private Camera m_Camera;

		public RenderMode renderMode
		{
			get { return m_RenderMode; }
			set { m_RenderMode = value; }
		}

		public Camera worldCamera
		{
			get { return m_Camera; }
			set { m_Camera = value; }
		}

		/// <summary>
		/// True when no Canvas above this one: a root screen-space canvas covers the screen.
		/// </summary>
		public bool isRootCanvas
		{
			get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; }
		}
	}
}
