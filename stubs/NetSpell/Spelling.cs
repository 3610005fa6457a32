// Stand-in for NetSpell's NetSpell.SpellChecker.Spelling (NetSpell is served by no package registry):
// checks Text against a WordDictionary and replaces each unknown word with its nearest dictionary word.
using System;
using System.Text;
using System.Text.RegularExpressions;
using NetSpell.SpellChecker.Dictionary;

namespace NetSpell.SpellChecker
{
	/// <summary>
	/// Spell checks a text and corrects it in place.
	/// </summary>
	public class Spelling
	{
		/// <summary>A word: letters, with apostrophes only inside it ("don't").</summary>
		private static readonly Regex wordPattern = new Regex("[A-Za-z]+(?:'[A-Za-z]+)*");

		public event EventHandler<ReplaceWordEventArgs> ReplacedWord;
		public event EventHandler EndOfText;

		public WordDictionary Dictionary { get; set; }

		public string Text { get; set; }

		/// <summary>
		/// Loads the dictionary, then replaces each word of Text that the dictionary lacks with the
		/// dictionary word nearest to it by edit distance, keeping the word's case and everything
		/// between the words.
		/// </summary>
		public void SpellCheck()
		{
			this.Dictionary.Initialize();
			string text = this.Text ?? "";
			StringBuilder result = new StringBuilder();
			int last = 0;
			int wordIndex = 0;
			foreach (Match m in wordPattern.Matches(text))
			{
				result.Append(text, last, m.Index - last);
				string word = m.Value;
				if (!this.Dictionary.Contains(word))
				{
					string replacement = KeepCase(word, this.Nearest(word));
					if (this.ReplacedWord != null)
						this.ReplacedWord(this, new ReplaceWordEventArgs(replacement, word, wordIndex, result.Length));
					word = replacement;
				}
				result.Append(word);
				last = m.Index + m.Length;
				wordIndex++;
			}
			result.Append(text, last, text.Length - last);
			this.Text = result.ToString();
			if (this.EndOfText != null)
				this.EndOfText(this, EventArgs.Empty);
		}

		/// <summary>
		/// The dictionary word at the smallest edit distance from the word; among those, one whose case
		/// (lower, capitalised, capitals or mixed) matches the word's, then one that keeps more of the
		/// word's beginning, then the first in file order.
		/// </summary>
		private string Nearest(string word)
		{
			string lower = word.ToLowerInvariant();
			int wordCase = CaseOf(word);
			string best = word;
			int bestDistance = int.MaxValue, bestRank = -1;
			foreach (string candidate in this.Dictionary.Words)
			{
				if (Math.Abs(candidate.Length - lower.Length) > bestDistance)
					continue;
				string other = candidate.ToLowerInvariant();
				int d = Distance(lower, other);
				if (d > bestDistance)
					continue;
				int prefix = 0;
				while (prefix < lower.Length && prefix < other.Length && lower[prefix] == other[prefix])
					prefix++;
				int rank = (CaseOf(candidate) == wordCase ? 1000 : 0) + prefix;
				if (d < bestDistance || rank > bestRank)
				{
					bestDistance = d;
					bestRank = rank;
					best = candidate;
				}
			}
			return best;
		}

		/// <summary>
		/// 0 for all lower case, 1 for a leading capital, 2 for all capitals, 3 for any other mix.
		/// </summary>
		private static int CaseOf(string word)
		{
			if (word == word.ToLowerInvariant())
				return 0;
			if (word.Length > 1 && word == word.ToUpperInvariant())
				return 2;
			return word.Substring(1) == word.Substring(1).ToLowerInvariant() ? 1 : 3;
		}

		/// <summary>
		/// Edit distance counting an insertion, deletion, substitution or swap of two neighbouring
		/// letters as one edit.
		/// </summary>
		private static int Distance(string a, string b)
		{
			int[,] d = new int[a.Length + 1, b.Length + 1];
			for (int i = 0; i <= a.Length; i++)
				d[i, 0] = i;
			for (int j = 0; j <= b.Length; j++)
				d[0, j] = j;
			for (int i = 1; i <= a.Length; i++)
			{
				for (int j = 1; j <= b.Length; j++)
				{
					int cost = a[i - 1] == b[j - 1] ? 0 : 1;
					d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);
					if (i > 1 && j > 1 && a[i - 1] == b[j - 2] && a[i - 2] == b[j - 1])
						d[i, j] = Math.Min(d[i, j], d[i - 2, j - 2] + 1);
				}
			}
			return d[a.Length, b.Length];
		}

		/// <summary>
		/// The replacement written in the case of the word it replaces: all capitals, a leading
		/// capital, or as the dictionary has it.
		/// </summary>
		private static string KeepCase(string word, string replacement)
		{
			if (word.Length > 1 && word == word.ToUpperInvariant())
				return replacement.ToUpperInvariant();
			if (char.IsUpper(word[0]))
				return char.ToUpperInvariant(replacement[0]) + replacement.Substring(1);
			return replacement;
		}
	}
}
