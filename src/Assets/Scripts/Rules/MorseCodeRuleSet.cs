using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Each valid frequency belongs to one word; the module blinks the word and the frequency is
	/// the answer. SignalDict spells each letter in dots and dashes.
	/// </summary>
	public class MorseCodeRuleSet : AbstractRuleSet
	{
		public List<int> ValidFrequencies = new List<int>();
		public Dictionary<int, string> FrequencyTermMap = new Dictionary<int, string>();
		public Dictionary<char, List<MorseCodeComponent.SignalEnum>> SignalDict = new Dictionary<char, List<MorseCodeComponent.SignalEnum>>();
	}
}
