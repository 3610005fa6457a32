/*
 * Runs a NetSpell spell check on a string against a dictionary file found under the working
 * directory, and returns the checked text, or the input unchanged if any step throws.
 */
using System;
using System.Collections.Generic;
using NetSpell.SpellChecker.Dictionary;
using NetSpell.SpellChecker;

namespace ZenviTia
{
	/// <summary>
	/// Spell checks text against the US English dictionary.
	/// </summary>
	[System.Runtime.InteropServices.ProgId("ZenviTia.nspell")]
	public class SpellCheckService
	{
		public NetSpell.SpellChecker.Spelling spelling = new NetSpell.SpellChecker.Spelling();
		public WordDictionary wordDictionary = new WordDictionary();
		public SpellCheckService()
		{
		}

		public string spell(string spelltext)
		{
			try
			{
				// The path is rebuilt on every call from the current working directory, so the
				// result depends on where the process was started.
				this.wordDictionary.DictionaryFile = System.IO.Directory.GetCurrentDirectory() + @"\Spelling\Dictionaries\en-us.dic";
				this.spelling.Dictionary = this.wordDictionary;
				this.spelling.Text = spelltext;
				this.spelling.SpellCheck();
				return (this.spelling.Text);
			}
			catch (Exception)
			{
				// On any exception the caller gets back exactly what it passed in.
				return (spelltext);
			}
		}

		private void spelling_DeletedWord(object sender, NetSpell.SpellChecker.SpellingEventArgs e)
		{
			System.Windows.Forms.MessageBox.Show("Deleted");
		}

		private void spelling_ReplacedWord(object sender, NetSpell.SpellChecker.ReplaceWordEventArgs e)
		{
			System.Windows.Forms.MessageBox.Show("Replaced");
		}

		private void spelling_EndOfText(object sender, System.EventArgs e)
		{
		
		}
		
	}
}
