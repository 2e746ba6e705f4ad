/*
 * Defines three questions about the button module. Each casts the component to ButtonComponent and
 * compares one of its enum fields, as an int, with an int argument.
 */
namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Questions about the big button's state. Arguments are the enum values as boxed ints.
	/// </summary>
	public class QueryableButtonProperty : QueryableProperty
	{
		public static QueryableButtonProperty IsButtonColor = new QueryableButtonProperty
		{
			Name = "isButtonColor",
			Text = "the button is {color}",
			QueryFunc = (comp, args) => (int)((ButtonComponent)comp).ButtonColor == (int)args["color"]
		};

		public static QueryableButtonProperty IsButtonInstruction = new QueryableButtonProperty
		{
			Name = "isButtonInstruction",
			Text = "the button says \"{instruction}\"",
			QueryFunc = (comp, args) => (int)((ButtonComponent)comp).ButtonInstruction == (int)args["instruction"]
		};

		/// <summary>
		/// Reads the same "color" argument name as IsButtonColor, but tests the lit strip rather
		/// than the button itself.
		/// </summary>
		public static QueryableButtonProperty IsIndicatorColor = new QueryableButtonProperty
		{
			Name = "isIndicatorColor",
			Text = "the strip lights {color}",
			QueryFunc = (comp, args) => (int)((ButtonComponent)comp).IndicatorColor == (int)args["color"]
		};
	}
}
