// Stand-in for I2 Localization's language source: the language table read from the CSV text asset "Languages" (header Term,<language codes>; one row per term).
using System.Collections.Generic;
using System.Text;

namespace I2.Loc
{
	public class LanguageSourceData
	{
		/// <summary>
		/// A cell holding this marker translates to an empty text; an empty cell is untranslated.
		/// </summary>
		public const string EMPTY_TRANSLATION = "---";

		public List<string> LanguageCodes = new List<string>();
		public Dictionary<string, string[]> Terms = new Dictionary<string, string[]>();

		public static LanguageSourceData FromCsv(string csv)
		{
			LanguageSourceData source = new LanguageSourceData();
			List<List<string>> rows = ParseCsv(csv);
			if (rows.Count == 0)
			{
				return source;
			}
			List<string> header = rows[0];
			for (int i = 1; i < header.Count; i++)
			{
				source.LanguageCodes.Add(header[i].Trim());
			}
			for (int r = 1; r < rows.Count; r++)
			{
				List<string> row = rows[r];
				if (row.Count == 0 || string.IsNullOrEmpty(row[0]))
				{
					continue;
				}
				string[] translations = new string[source.LanguageCodes.Count];
				for (int i = 0; i < translations.Length && i + 1 < row.Count; i++)
				{
					translations[i] = row[i + 1];
				}
				source.Terms[row[0]] = translations;
			}
			return source;
		}

		/// <summary>
		/// The term's text in the language at the given column, or null when it has none.
		/// </summary>
		public string GetTranslation(string term, int languageIndex)
		{
			string[] translations;
			if (term == null || languageIndex < 0 || !Terms.TryGetValue(term, out translations))
			{
				return null;
			}
			string text = languageIndex < translations.Length ? translations[languageIndex] : null;
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			return text == EMPTY_TRANSLATION ? string.Empty : text;
		}

		/// <summary>
		/// Standard CSV: fields separated by commas, quoted fields may hold commas, line breaks and
		/// doubled quotes.
		/// </summary>
		protected static List<List<string>> ParseCsv(string csv)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			bool rowHasData = false;
			for (int i = 0; i < csv.Length; i++)
			{
				char c = csv[i];
				if (quoted)
				{
					if (c == '"')
					{
						if (i + 1 < csv.Length && csv[i + 1] == '"')
						{
							field.Append('"');
							i++;
						}
						else
						{
							quoted = false;
						}
					}
					else
					{
						field.Append(c);
					}
					continue;
				}
				if (c == '"')
				{
					quoted = true;
					rowHasData = true;
				}
				else if (c == ',')
				{
					row.Add(field.ToString());
					field.Length = 0;
					rowHasData = true;
				}
				else if (c == '\n' || c == '\r')
				{
					if (c == '\r' && i + 1 < csv.Length && csv[i + 1] == '\n')
					{
						i++;
					}
					if (rowHasData || field.Length > 0)
					{
						row.Add(field.ToString());
						rows.Add(row);
					}
					row = new List<string>();
					field.Length = 0;
					rowHasData = false;
				}
				else
				{
					field.Append(c);
					rowHasData = true;
				}
			}
			if (rowHasData || field.Length > 0)
			{
				row.Add(field.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}
}
