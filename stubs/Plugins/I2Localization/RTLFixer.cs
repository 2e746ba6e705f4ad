// Stand-in for I2 Localization's right-to-left fixer: turns logical-order text into the visual order a left-to-right renderer shows (no Arabic letter shaping).
using System.Collections.Generic;
using System.Text;

namespace I2.Loc
{
	public static class RTLFixer
	{
		/// <summary>
		/// Text without right-to-left letters is returned as it is. Otherwise the text is reversed,
		/// keeping runs of left-to-right words and numbers in order, mirroring brackets, and keeping
		/// a rich-text tag pair around its (fixed) content.
		/// </summary>
		public static string Fix(string line)
		{
			if (string.IsNullOrEmpty(line) || !HasRTL(line))
			{
				return line;
			}
			List<string> tokens = new List<string>();
			int i = 0;
			while (i < line.Length)
			{
				char c = line[i];
				if (c == '<')
				{
					int tagEnd = line.IndexOf('>', i + 1);
					if (tagEnd > i + 1 && line[i + 1] != '/')
					{
						string tag = line.Substring(i, tagEnd - i + 1);
						string tagName = tag.Substring(1, tag.Length - 2).Split('=', ' ')[0];
						string closing = "</" + tagName + ">";
						int closeStart = line.IndexOf(closing, tagEnd + 1);
						if (closeStart >= 0)
						{
							string inner = line.Substring(tagEnd + 1, closeStart - tagEnd - 1);
							tokens.Add(tag + Fix(inner) + closing);
							i = closeStart + closing.Length;
							continue;
						}
					}
					if (tagEnd > i)
					{
						tokens.Add(line.Substring(i, tagEnd - i + 1));
						i = tagEnd + 1;
						continue;
					}
				}
				if (IsLTR(c))
				{
					int start = i;
					i++;
					while (i < line.Length)
					{
						if (IsLTR(line[i]))
						{
							i++;
							continue;
						}
						// Joiners between two left-to-right characters stay inside the run
						// ("Steam Workshop", "4.3").
						if (IsJoiner(line[i]) && i + 1 < line.Length && IsLTR(line[i + 1]))
						{
							i++;
							continue;
						}
						break;
					}
					tokens.Add(line.Substring(start, i - start));
					continue;
				}
				tokens.Add(Mirror(c).ToString());
				i++;
			}
			StringBuilder builder = new StringBuilder(line.Length);
			for (int t = tokens.Count - 1; t >= 0; t--)
			{
				builder.Append(tokens[t]);
			}
			return builder.ToString();
		}

		private static bool HasRTL(string line)
		{
			foreach (char c in line)
			{
				if (IsRTL(c))
				{
					return true;
				}
			}
			return false;
		}

		private static bool IsRTL(char c)
		{
			return (c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
		}

		private static bool IsLTR(char c)
		{
			return char.IsLetterOrDigit(c) && !IsRTL(c);
		}

		private static bool IsJoiner(char c)
		{
			return c == ' ' || c == '.' || c == ',' || c == ':' || c == '/' || c == '_' || c == '\'';
		}

		private static char Mirror(char c)
		{
			switch (c)
			{
				case '(': return ')';
				case ')': return '(';
				case '[': return ']';
				case ']': return '[';
				case '{': return '}';
				case '}': return '{';
				case '<': return '>';
				case '>': return '<';
				default: return c;
			}
		}
	}
}
