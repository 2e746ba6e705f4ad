/*
 * Holds a count threshold and a don't-touch number for each kind of sub-component: wires, fuses,
 * switches and knobs. It decides whether a given sub-component may be interacted with. ToString
 * renders the same rules as an HTML list.
 */
using UnityEngine;
using Assets.Scripts.Utility;
using log4net;
using System.Linq;
using System.Text;

namespace Assets.Scripts.Rules
{
	public class RhythmHeavenRuleSet : AbstractRuleSet
	{
		/// <summary>
		/// Values are stored as given. RhythmHeavenRuleSetGenerator passes thresholds of 3 and four
		/// distinct don't-touch numbers.
		/// </summary>
		public RhythmHeavenRuleSet(int wireThreshold, int wireDontCutNumber, int fuseThreshold, int fuseDontCutNumber, int switchThreshold, int switchDontCutNumber, int knobThreshold, int knobDontCutNumber)
		{
			WireThreshold = wireThreshold;
			WireDontCutNumber = wireDontCutNumber;
			FuseThreshold = fuseThreshold;
			FuseDontCutNumber = fuseDontCutNumber;
			SwitchThreshold = switchThreshold;
			SwitchDontCutNumber = switchDontCutNumber;
			KnobThreshold = knobThreshold;
			KnobDontCutNumber = knobDontCutNumber;
		}

		public int WireThreshold { get; protected set; }
		public int WireDontCutNumber { get; protected set; }
		public int FuseThreshold { get; protected set; }
		public int FuseDontCutNumber { get; protected set; }
		public int SwitchThreshold { get; protected set; }
		public int SwitchDontCutNumber { get; protected set; }
		public int KnobThreshold { get; protected set; }
		public int KnobDontCutNumber { get; protected set; }

		protected static new ILog Logger = LogManager.GetLogger("Rules.RhythmHeaven");

		/// <summary>
		/// Kinds are tested in a fixed order: wires, fuses, switches, knobs. The first kind whose
		/// count reaches its threshold decides alone, even if later kinds also qualify. The result
		/// is false only when subCompNumber equals that kind's don't-touch number. If no threshold
		/// is reached, the result is true. Example: with thresholds of 3, wires 2 and fuses 4, and
		/// FuseDontCutNumber 7, subCompNumber 7 gives false and 8 gives true.
		/// </summary>
		public bool ShouldInteract(int subCompNumber, int wireCount, int fuseCount, int switchCount, int knobCount)
		{
			bool shouldInteract = true;            
			if(wireCount >= WireThreshold)
			{
				shouldInteract = (subCompNumber != WireDontCutNumber);
			}
			else if (fuseCount >= FuseThreshold)
			{
				shouldInteract = (subCompNumber != FuseDontCutNumber);
			}
			else if (switchCount >= SwitchThreshold)
			{
				shouldInteract = (subCompNumber != SwitchDontCutNumber);
			}
			else if (knobCount >= KnobThreshold)
			{
				shouldInteract = (subCompNumber != KnobDontCutNumber);
			}

			logger.InfoFormat("{0} (subComponentNumber: {1}, wireCount: {2}, fuseCount: {3}, switchCount: {4}, knobCount: {5})", 
				(shouldInteract) ? "Should interact" : "Should NOT interact",
				subCompNumber, wireCount, fuseCount, switchCount, knobCount);
			return shouldInteract;
		}

		public override string ToString()
		{
			var descr = new StringBuilder();

			descr.Append("<ul>");
			descr.AppendFormat("<li>If <strong>{0} wires</strong> appear... Don't touch the <strong>{1}</strong> sub-component!</li>", WireThreshold, WireDontCutNumber.Ordinal());
			descr.AppendFormat("<li>If <strong>{0} fuses</strong> appear... Don't touch the <strong>{1}</strong> sub-component!</li>", FuseThreshold, FuseDontCutNumber.Ordinal());
			descr.AppendFormat("<li>If <strong>{0} switches</strong> appear... Don't touch the <strong>{1}</strong> sub-component!</li>", SwitchThreshold, SwitchDontCutNumber.Ordinal());
			descr.AppendFormat("<li>If <strong>{0} knobs</strong> appear... Don't touch the <strong>{1}</strong> sub-component!</li>", KnobThreshold, KnobDontCutNumber.Ordinal());
			descr.Append("</ul>");

			return descr.ToString();
		}

	}
}
