/*
 * Wraps .NET regular expressions: the constructor turns flag bits into RegexOptions stored with
 * the pattern, and IsMatch and Match pass both to the static Regex methods on each call. Replace
 * builds a flagless matcher and works from its MatchResults.
 */
using App.Certificates;

namespace App.Certificates {
  internal sealed class RegexMatcher {
    public RegexMatcher(string pattern) : this(pattern, 0) { }
    private System.Text.RegularExpressions.RegexOptions options = System.Text.RegularExpressions.RegexOptions.None;
    private string pattern = "";
    /// <summary>
    /// Bit 1 selects Singleline and then bit 2 is ignored; bit 4 adds IgnoreCase. For example,
    /// flags 3 give Singleline only, while flags 6 give Multiline and IgnoreCase.
    /// </summary>
    public RegexMatcher(string pattern, int flags) {
        this.options = System.Text.RegularExpressions.RegexOptions.None;
        bool notSet = (flags & 1) != 1;
        if (!(notSet)) { this.options |= System.Text.RegularExpressions.RegexOptions.Singleline; }
        else {
        notSet = (flags & 2) != 2;
        if (!(notSet)) { this.options |= System.Text.RegularExpressions.RegexOptions.Multiline; }
      }
      notSet = (flags & 4) != 4;
      if (!(notSet)) { this.options |= System.Text.RegularExpressions.RegexOptions.IgnoreCase; }
      // Always added, so case-insensitive matching does not follow the current culture.
      this.options |= System.Text.RegularExpressions.RegexOptions.CultureInvariant;
      this.pattern = pattern;
    }

    public bool IsMatch(string input) {
      return System.Text.RegularExpressions.Regex.IsMatch(input, pattern, this.options);
    }
    public MatchResults Match(string input) {
        return new MatchResults(input, System.Text.RegularExpressions.Regex.Matches(input, pattern, this.options));
    }
    public static string Replace(string input, string pattern, string replacement) {
        // Flags 0 leave only CultureInvariant set.
        RegexMatcher matcher = new RegexMatcher(pattern, 0);
        MatchResults results = matcher.Match(input);
        // When kl() is false the input is returned as passed.
        if (!(results.kl())) { return input; }
        else
        return results.kO(replacement);
    }
  }
}
