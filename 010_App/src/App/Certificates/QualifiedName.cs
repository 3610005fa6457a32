using System;

namespace App.Certificates {

/// <summary>
/// An element or attribute name as the XML parser resolved it: J is the prefix, s the local
/// name and k the namespace URI. The parser fills k in later when a declaration for the prefix
/// arrives after the name was cached, so k is a plain field.
/// </summary>
internal sealed class QualifiedName {
	internal string J;
	internal string s;
	internal string k;
	internal string qualifiedName;

	/// <summary>
	/// A name read without namespace handling: "p:a" gives prefix "p" and local name "a", a name
	/// without ':' has the empty prefix. The URI is always empty.
	/// </summary>
	public QualifiedName(string name) {
		int i = name.IndexOf(':');
		this.J = (i > 0) ? name.Substring(0, i) : "";
		this.s = (i > 0) ? name.Substring(i + 1) : name;
		this.k = "";
		this.qualifiedName = name;
	}

	public QualifiedName(string prefix, string localName, string namespaceUri, string qualifiedName) {
		this.J = (prefix == null) ? "" : prefix;
		this.s = localName;
		this.k = (namespaceUri == null) ? "" : namespaceUri;
		this.qualifiedName = qualifiedName;
	}
}

}
