/*
 * The matches of a RegexMatcher in one input. kl() tells whether there is a match, kM() moves to
 * the next one, and kI(n) gives group n of the current match.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace App.Certificates {
  internal sealed class MatchResults {
    private string input;
    private MatchCollection matches;
    private int current = 0;

    public MatchResults(string input, MatchCollection matches) {
      this.input = input;
      this.matches = matches;
    }

    public bool kl() {
      return this.current < this.matches.Count;
    }

    /// <summary>Moves to the next match; false when there is none.</summary>
    public bool kM() {
      this.current++;
      return this.kl();
    }

    /// <summary>Group n of the current match; a group that took no part gives "".</summary>
    public string kI(int group) {
      return this.matches[this.current].Groups[group].Value;
    }

    /// <summary>The input with every match replaced; "$n" in the replacement stands for group n.</summary>
    public string kO(string replacement) {
      StringBuilder text = new StringBuilder();
      int position = 0;
      foreach (Match match in this.matches) {
        text.Append(this.input, position, match.Index - position);
        text.Append(match.Result(replacement));
        position = match.Index + match.Length;
      }
      text.Append(this.input, position, this.input.Length - position);
      return text.ToString();
    }
  }
}
