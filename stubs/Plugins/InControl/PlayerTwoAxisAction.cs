// Stand-in for InControl's PlayerTwoAxisAction: two axes made from four one-way actions.
using UnityEngine;

namespace InControl
{
	public class PlayerTwoAxisAction
	{
		private PlayerAction negativeXAction;
		private PlayerAction positiveXAction;
		private PlayerAction negativeYAction;
		private PlayerAction positiveYAction;

		public float X { get; protected set; }
		public float Y { get; protected set; }

		internal PlayerTwoAxisAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
		{
			this.negativeXAction = negativeXAction;
			this.positiveXAction = positiveXAction;
			this.negativeYAction = negativeYAction;
			this.positiveYAction = positiveYAction;
		}

		public Vector2 Value
		{
			get { return new Vector2(X, Y); }
		}

		internal void Update()
		{
			X = Mathf.Clamp(positiveXAction.Value - negativeXAction.Value, -1f, 1f);
			Y = Mathf.Clamp(positiveYAction.Value - negativeYAction.Value, -1f, 1f);
		}

		internal void ClearInputState()
		{
			X = Y = 0f;
		}
	}
}
