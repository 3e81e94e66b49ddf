// Working replacement for the ArabicSupport plug-in: gives each Arabic letter its contextual
// presentation form and returns each line in display order for a left-to-right renderer.
using System;
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		/// <summary>Letter, its isolated presentation form, and whether it joins on both sides.</summary>
		static readonly Dictionary<char, KeyValuePair<char, bool>> forms = new Dictionary<char, KeyValuePair<char, bool>>();

		static ArabicFixer()
		{
			string right = "\u0622\uFE81\u0623\uFE83\u0624\uFE85\u0625\uFE87\u0627\uFE8D\u0629\uFE93\u062F\uFEA9\u0630\uFEAB"
				+ "\u0631\uFEAD\u0632\uFEAF\u0648\uFEED\u0649\uFEEF\u0698\uFB8A";
			string dual = "\u0626\uFE89\u0628\uFE8F\u062A\uFE95\u062B\uFE99\u062C\uFE9D\u062D\uFEA1\u062E\uFEA5\u0633\uFEB1"
				+ "\u0634\uFEB5\u0635\uFEB9\u0636\uFEBD\u0637\uFEC1\u0638\uFEC5\u0639\uFEC9\u063A\uFECD\u0641\uFED1\u0642\uFED5"
				+ "\u0643\uFED9\u0644\uFEDD\u0645\uFEE1\u0646\uFEE5\u0647\uFEE9\u064A\uFEF1\u067E\uFB56\u0686\uFB7A\u06A9\uFB8E"
				+ "\u06AF\uFB92\u06CC\uFBFC";
			for (int i = 0; i < right.Length; i += 2) forms[right[i]] = new KeyValuePair<char, bool>(right[i + 1], false);
			for (int i = 0; i < dual.Length; i += 2) forms[dual[i]] = new KeyValuePair<char, bool>(dual[i + 1], true);
		}

		static bool IsMark(char c) { return c >= '\u064B' && c <= '\u065F' || c == '\u0670'; }

		static bool JoinsForward(char c) { return c == '\u0640' || (forms.ContainsKey(c) && forms[c].Value); }

		static bool Joins(char c) { return c == '\u0640' || forms.ContainsKey(c); }

		static char LamAlef(char alef)
		{
			switch (alef)
			{
				case '\u0622': return '\uFEF5';
				case '\u0623': return '\uFEF7';
				case '\u0625': return '\uFEF9';
				case '\u0627': return '\uFEFB';
				default: return '\0';
			}
		}

		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
		{
			string[] lines = str.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				bool carriage = lines[i].EndsWith("\r");
				string line = carriage ? lines[i].Substring(0, lines[i].Length - 1) : lines[i];
				lines[i] = Reverse(Shape(line, showTashkeel), useHinduNumbers) + (carriage ? "\r" : string.Empty);
			}
			return string.Join("\n", lines);
		}

		/// <summary>Each letter takes its isolated, initial, medial or final form from its neighbours.</summary>
		static string Shape(string line, bool showTashkeel)
		{
			List<char> letters = new List<char>();
			foreach (char c in line) if (showTashkeel || !IsMark(c)) letters.Add(c);
			StringBuilder shaped = new StringBuilder();
			for (int i = 0; i < letters.Count; i++)
			{
				char c = letters[i];
				if (!forms.ContainsKey(c)) { shaped.Append(c); continue; }
				int p = i - 1, n = i + 1;
				while (p >= 0 && IsMark(letters[p])) p--;
				while (n < letters.Count && IsMark(letters[n])) n++;
				bool before = p >= 0 && JoinsForward(letters[p]);
				if (c == '\u0644' && n < letters.Count && LamAlef(letters[n]) != '\0')
				{
					shaped.Append((char)(LamAlef(letters[n]) + (before ? 1 : 0)));
					i = n;
					continue;
				}
				bool after = forms[c].Value && n < letters.Count && Joins(letters[n]);
				char isolated = forms[c].Key;
				shaped.Append((char)(isolated + (before && after ? 3 : after ? 2 : before ? 1 : 0)));
			}
			return shaped.ToString();
		}

		static bool IsLatin(char c) { return c < '\u0600' && char.IsLetterOrDigit(c); }

		/// <summary>Display order: the line reversed, with runs of Latin letters and digits kept readable.</summary>
		static string Reverse(string line, bool useHinduNumbers)
		{
			StringBuilder result = new StringBuilder();
			int end = line.Length;
			while (end > 0)
			{
				int start = end - 1;
				if (IsLatin(line[start]))
				{
					while (start > 0 && (IsLatin(line[start - 1]) || (line[start - 1] == ' ' && start > 1 && IsLatin(line[start - 2])))) start--;
					string run = line.Substring(start, end - start);
					if (useHinduNumbers)
						foreach (char digit in "0123456789") run = run.Replace(digit, (char)('\u0660' + digit - '0'));
					result.Append(run);
				}
				else result.Append(line[start]);
				end = start;
			}
			return result.ToString();
		}
	}
}
