using log4net;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// The rules of one module, as built by its generator for a seed.
	/// </summary>
	public abstract class AbstractRuleSet
	{
		protected static ILog logger = LogManager.GetLogger(typeof(AbstractRuleSet));
	}
}
