using System.Linq;
using Assets.Scripts.Records;
using log4net;

namespace Assets.Scripts.AutomatedTesting
{
	/// <summary>
	/// Checks on the last round's record. A failed check logs an error, which fails the running
	/// case.
	/// </summary>
	public static class TestCheck
	{
		private static ILog logger = LogManager.GetLogger(typeof(TestCheck));

		public static void RoundResult(params GameResultEnum[] expected)
		{
			GameResultEnum result = RecordManager.Instance.GetCurrentRecord().Result;
			if (!expected.Contains(result))
			{
				logger.ErrorFormat("Round result was {0}, expected {1}", result, string.Join(" or ", expected.Select(e => e.ToString()).ToArray()));
			}
		}

		public static void NumStrikes(int expected)
		{
			int strikes = RecordManager.Instance.GetCurrentRecord().Strikes.Length;
			if (strikes != expected)
			{
				logger.ErrorFormat("Round had {0} strikes, expected {1}", strikes, expected);
			}
		}
	}
}
