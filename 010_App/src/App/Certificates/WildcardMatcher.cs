using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;

namespace App.Certificates {
	# region Wildcard Matching
	
	internal sealed class WildcardMatcher 
	{
		/// <summary>
		/// Matches with *, ?, [set], [a-z] ranges and backslash escapes; throws if either string is
		/// null.
		/// </summary>
		public static bool IsWildcardMatch(string chars, string pattern, bool ignoreCase)
		{
			return MatchCharacters(chars.ToCharArray(), 0, pattern.ToCharArray(), 0, ignoreCase);
		}

		//*
		//* ignoreCase = true means ignore case
		//*
		public static bool MatchCharacters(char [] chars, int iP1, char [] pattern, int iP2, bool ignoreCase) {
			// Indices only advance; each * tries every suffix by recursion, so the worst-case time
			// grows with the number of stars.
			while (true) {
				// Check for end of the strings
				if (pattern.Length == iP2) {
					return (chars.Length == iP1);
				} else if ((chars.Length == iP1) && (pattern[iP2] != '*')) {
					return false;
				}
				// Check for a wildcard
				if (pattern[iP2] == '*') {
					iP2++;
					// If wildcard is last, match must be true...
					if (pattern.Length == iP2) {
						return true;
					}
					// Need to recursively match...
					while (true) {
						if (MatchCharacters(chars, iP1, pattern, iP2, ignoreCase)) {
							return true;
						} else {
							if (chars.Length == iP1) {
								return false;
							}
							iP1++;
						}
					}
				} else if (pattern[iP2] == '?') {
					iP2++;
					iP1++;
				} else if (pattern[iP2] == '[') {
					iP2++;
					bool found = false;
					// Loop to look for a match...
					while (pattern.Length != iP2 && pattern[iP2] != ']') {
						if (pattern[iP2] == chars[iP1]) {
							found = true;
							break;
						} else if (pattern.Length > iP2 + 1 && pattern[iP2+1] == '-') {
							// Check for a range...
							if (pattern.Length <= iP2 + 2) {
								return false;
							}
							char c = pattern[iP2+2];
							// A range matches in either direction, so [z-a] accepts the same
							// characters as [a-z]; comparison is by char code and case is not
							// ignored.
							if ((pattern[iP2] <= chars[iP1]) && (c >= chars[iP1])) {
								found = true;
								break;
							} else if ((pattern[iP2] >= chars[iP1]) && (c <= chars[iP1])) {
								found = true;
								break;
							}
							iP2 += 2;
						}
						iP2++;
					}

					if (!found) {
						return false;
					}

					// Come up to the next ']'.
					while (pattern.Length != iP2 && pattern[iP2] != ']') {
						iP2++;
					}
					// If the ] is missing, the index steps back so that the increment below lands
					// at the end of the pattern.
					if (pattern.Length == iP2) {
						// bad format in pattern...
						// Back up to the end in current.
						iP2--;
					}

					iP2++;
					iP1++;
				} else {
					if (pattern[iP2] == '\\') {
						iP2++;
						if (pattern.Length == iP2)
							return false;
					}

					char c1 = pattern[iP2];
					char c2 = chars[iP1];

					// Case folding uses the current culture's ToUpper.
					if (ignoreCase) {
						c1 = char.ToUpper(c1);
						c2 = char.ToUpper(c2);
					}

					if (c1 != c2)
					{
						return false;
					}

					iP2++;
					iP1++;
				}
			} // while (true)
		}
	}
	
	#endregion
}
