using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Questions about the bomb's edgework (serial number, batteries) that any module's rules can
	/// ask.
	/// </summary>
	public class QueryableBombProperty : QueryableProperty
	{
		public static readonly string VOWELS = "AEIOU";

		public static QueryableBombProperty SerialHasVowel = new QueryableBombProperty
		{
			Name = "serialHasVowel",
			Text = "the serial number contains a vowel",
			QueryFunc = (comp, args) => SerialNumberHasVowel(comp.Bomb)
		};

		public static QueryableBombProperty SerialLastDigitOdd = new QueryableBombProperty
		{
			Name = "serialLastDigitOdd",
			Text = "the last digit of the serial number is odd",
			QueryFunc = (comp, args) => GetSerialLastDigit(comp.Bomb) % 2 == 1
		};

		public static QueryableBombProperty MoreBatteriesThan = new QueryableBombProperty
		{
			Name = "moreBatteriesThan",
			Text = "there are more than {batteries} batteries on the bomb",
			QueryFunc = (comp, args) => comp.Bomb.WidgetManager.GetBatteryCount() > (int)args["batteries"]
		};

		public static bool SerialNumberHasVowel(Bomb bomb)
		{
			return bomb.WidgetManager.GetSerialNumber().ToUpperInvariant().IndexOfAny(VOWELS.ToCharArray()) >= 0;
		}

		/// <summary>
		/// The last digit in the serial number, or -1 if it has none.
		/// </summary>
		public static int GetSerialLastDigit(Bomb bomb)
		{
			string serial = bomb.WidgetManager.GetSerialNumber();
			for (int i = serial.Length - 1; i >= 0; i--)
			{
				if (char.IsDigit(serial[i]))
				{
					return serial[i] - '0';
				}
			}
			return -1;
		}
	}
}
