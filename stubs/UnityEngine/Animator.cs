// Stands in for UnityEngine.Animator: nothing is animated; it keeps its bool, int, float and trigger
// parameters and the state last played, and gives them back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private string currentState;
		private int currentLayer;
		private float currentNormalizedTime;

		public float speed { get; set; } = 1f;

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float value;
			return floats.TryGetValue(name, out value) ? value : 0f;
		}

		/// <summary>A trigger stays set until reset (there is no state machine to consume it).</summary>
		public void SetTrigger(string name)
		{
			bools[name] = true;
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			currentState = stateName;
			currentLayer = layer < 0 ? 0 : layer;
			currentNormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}
	}

	/// <summary>The state an Animator last played (by name).</summary>
	public struct AnimatorStateInfo
	{
		private readonly string stateName;
		private readonly float time;

		public AnimatorStateInfo(string stateName, float normalizedTime)
		{
			this.stateName = stateName;
			time = normalizedTime;
		}

		public float normalizedTime { get { return time; } }
	}
}
