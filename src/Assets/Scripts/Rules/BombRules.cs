/*
 * Groups the manual's metadata with one rule set per module type; nothing here fills the fields,
 * so each stays null until something assigns it.
 */
using Assets.Scripts.Manual;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Every module's rules for one manual.
	/// </summary>
	public class BombRules
	{
		public ManualMetaData ManualMetaData;
		public ButtonRuleSet ButtonRuleSet;
		public KeypadRuleSet KeypadRuleSet;
		public MazeRuleSet MazeRuleSet;
		public MemoryRuleSet MemoryRuleSet;
		public MorseCodeRuleSet MorseCodeRuleSet;
		public NeedyKnobRuleSet NeedyKnobRuleSet;
		public PasswordRuleSet PasswordRuleSet;
		public SimonRuleSet SimonRuleSet;
		public VennWireRuleSet VennWireRuleSet;
		public WhosOnFirstRuleSet WhosOnFirstRuleSet;
		public WireRuleSet WireRuleSet;
		public WireSequenceRuleSet WireSequenceRuleSet;
	}
}
