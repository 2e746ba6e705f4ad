/*
 * Defines the four solutions a memory rule can carry. Each reads its int argument from the rule's
 * SolutionArgs and returns a 0-based button index; the last three get it by asking the
 * MemoryComponent.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// What a memory rule can ask. SolutionMethod gives the index of the button to press; stages
	/// are counted from 1.
	/// </summary>
	public static class MemorySolutions
	{
		public static readonly Solution PressPosition = new Solution
		{
			Text = "press the button in position {position}",
			SolutionMethod = (comp, args) => (int)args["position"] - 1
		};

		public static readonly Solution PressLabel = new Solution
		{
			Text = "press the button labelled \"{label}\"",
			SolutionMethod = (comp, args) => ((MemoryComponent)comp).GetIndexOfButtonLabelled((int)args["label"])
		};

		public static readonly Solution PressPositionFromStage = new Solution
		{
			Text = "press the button in the same position as you pressed in stage {stage}",
			SolutionMethod = (comp, args) => ((MemoryComponent)comp).GetIndexOfButtonPressedInStage((int)args["stage"])
		};

		public static readonly Solution PressLabelFromStage = new Solution
		{
			Text = "press the button with the same label you pressed in stage {stage}",
			SolutionMethod = (comp, args) => ((MemoryComponent)comp).GetIndexOfButtonWithSameLabelPressedInStage((int)args["stage"])
		};
	}
}
