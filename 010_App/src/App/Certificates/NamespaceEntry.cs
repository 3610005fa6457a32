using System;

namespace App.Certificates {

/// <summary>
/// One namespace declaration in a scope of the XML parser. The parser creates it as
/// (uri, prefix); pk() gives the URI and pp() the prefix, which FindNamespace compares.
/// </summary>
internal sealed class NamespaceEntry {
	private string uri;
	private string prefix;

	public NamespaceEntry(string uri, string prefix) {
		this.uri = uri;
		this.prefix = prefix;
	}

	public string pk() {
		return this.uri;
	}

	public string pp() {
		return this.prefix;
	}
}

}
