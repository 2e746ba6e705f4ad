/*
 * Holds one wire state as four flags for red, blue, symbol and LED, with a constructor setting all
 * four and a readable ToString.
 */
using System.ComponentModel;

namespace Assets.Scripts.Components.VennWire
{
	[TypeConverter(typeof(GenericJsonTypeConverter<VennWireState>))]
	public struct VennWireState
	{
		public bool HasRed;
		public bool HasBlue;
		public bool HasSymbol;
		public bool HasLED;

		public VennWireState(bool red, bool blue, bool symbol, bool led)
		{
			HasRed = red;
			HasBlue = blue;
			HasSymbol = symbol;
			HasLED = led;
		}

		public override string ToString()
		{
			return string.Format("Red:{0} Blue:{1} Symbol:{2} LED:{3}", HasRed, HasBlue, HasSymbol, HasLED);
		}
	}
}
