using System.Collections.Generic;

namespace Assets.Scripts
{
	public static class ExtensionMethods
	{
		/// <summary>
		/// Shuffles the list in place with UnityEngine.Random, so a seeded bomb shuffles the same way.
		/// </summary>
		public static void Shuffle<T>(this IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T tmp = list[i];
				list[i] = list[j];
				list[j] = tmp;
			}
		}

		/// <summary>
		/// The English ordinal of a number: 1st, 2nd, 3rd, 4th, 11th, 21st...
		/// </summary>
		public static string Ordinal(this int number)
		{
			int lastTwo = number % 100;
			if (lastTwo >= 11 && lastTwo <= 13)
			{
				return number + "th";
			}
			switch (number % 10)
			{
				case 1:
					return number + "st";
				case 2:
					return number + "nd";
				case 3:
					return number + "rd";
			}
			return number + "th";
		}
	}
}
