// Stand-in for NetSpell's event arguments (NetSpell is served by no package registry).
using System;

namespace NetSpell.SpellChecker
{
	/// <summary>
	/// A word found by the spelling check and where it stands in the text.
	/// </summary>
	public class SpellingEventArgs : EventArgs
	{
		public SpellingEventArgs(string word, int wordIndex, int textIndex)
		{
			this.Word = word;
			this.WordIndex = wordIndex;
			this.TextIndex = textIndex;
		}

		public string Word { get; private set; }

		/// <summary>The word's position among the words of the text.</summary>
		public int WordIndex { get; private set; }

		/// <summary>The word's character position in the text.</summary>
		public int TextIndex { get; private set; }
	}

	/// <summary>
	/// A word that the spelling check replaced, with its replacement.
	/// </summary>
	public class ReplaceWordEventArgs : SpellingEventArgs
	{
		public ReplaceWordEventArgs(string replacementWord, string word, int wordIndex, int textIndex)
			: base(word, wordIndex, textIndex)
		{
			this.ReplacementWord = replacementWord;
		}

		public string ReplacementWord { get; private set; }
	}
}
