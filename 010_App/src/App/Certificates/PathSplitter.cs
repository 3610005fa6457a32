using System;

namespace App.Certificates {

/// <summary>
/// Splits a path such as "a/b/c" at the delimiter characters and hands out the parts one by
/// one. Empty parts (from "a//b" or a trailing '/') are skipped. pf() tells whether a part is
/// left.
/// </summary>
internal sealed class PathSplitter {
	private string[] parts;
	private int index;

	public PathSplitter(string text, string delimiters) {
		this.parts = text.Split(delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		this.index = 0;
	}

	public bool pf() {
		return this.index < this.parts.Length;
	}

	public string NextToken() {
		return this.parts[this.index++];
	}
}

}
