/*
 * Defines a JSON-serializable query that binds a queryable property to named arguments. Also
 * defines a memory-module property that tests the module's display.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Rules;
using UnityEngine;
using Assets.Scripts.Rules.JsonConverters;
using Newtonsoft.Json;
using Assets.Scripts.Utility;

namespace Assets.Scripts.Rules
{
	public class Query
	{
		[JsonConverter(typeof(JsonQueryablePropertyConverter))]
		public QueryableProperty Property;

		[JsonConverter(typeof(JsonArgsDictionaryConverter))]
		public Dictionary<string, object> Args = new Dictionary<string, object>();

		public Query()
		{
		}

		public override string ToString()
		{
			// Fills the property's text template, such as "the display is {displaydigit}", with
			// the values in Args.
			return RuleUtil.SubArgs(Property.Text, Args);
		}
	}

	public class QueryableMemoryProperty : QueryableProperty
    {
		public QueryableMemoryProperty()
		{
		}

		public static QueryableMemoryProperty IsDisplayDigit = new QueryableMemoryProperty
		{
			Name = "isDisplayDigit",
			Text = "the display is {displaydigit}",
			QueryFunc = (comp, args) =>
			{
				// Any component that is not a MemoryComponent gives false. args must hold
				// "displaydigit" as an int, or the lookup or cast throws. The display text is
				// compared with the digit's string form, so 3 matches only "3".
				bool matches = false;
				var memComp = comp as MemoryComponent;
				if (memComp != null)
				{
					int displayDigit = (int)args ["displaydigit"];
					if (memComp.DisplayText.text.Equals (displayDigit.ToString ())) {
						matches = true;
					}
				}
				return matches;
			}
		};
    }
}
