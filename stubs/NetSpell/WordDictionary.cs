// Stand-in for NetSpell's NetSpell.SpellChecker.Dictionary.WordDictionary (NetSpell is served by no
// package registry): a plain word list, one word a line, read from DictionaryFile.
using System;
using System.Collections.Generic;
using System.IO;

namespace NetSpell.SpellChecker.Dictionary
{
	/// <summary>
	/// The words a spelling check accepts, read from a word-list file.
	/// </summary>
	public class WordDictionary
	{
		private string loadedFile;
		private readonly List<string> words = new List<string>();
		private readonly HashSet<string> lookup = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// The word-list file; it is read when a spelling check starts.
		/// </summary>
		public string DictionaryFile { get; set; }

		/// <summary>
		/// The words in file order.
		/// </summary>
		internal List<string> Words
		{
			get { return this.words; }
		}

		/// <summary>
		/// Reads DictionaryFile unless it is the file already read; a missing file throws.
		/// </summary>
		public void Initialize()
		{
			if (this.loadedFile == this.DictionaryFile)
				return;
			string[] lines = File.ReadAllLines(this.DictionaryFile);
			this.words.Clear();
			this.lookup.Clear();
			foreach (string line in lines)
			{
				string word = line.Trim();
				if (word.Length > 0 && this.lookup.Add(word))
					this.words.Add(word);
			}
			this.loadedFile = this.DictionaryFile;
		}

		/// <summary>
		/// Whether the word is in the dictionary, in any letter case.
		/// </summary>
		public bool Contains(string word)
		{
			return this.lookup.Contains(word);
		}
	}
}
