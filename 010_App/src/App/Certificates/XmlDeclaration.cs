using System;

namespace App.Certificates {

/// <summary>
/// One attribute (or one name=value pair of a processing instruction) as the XML parser
/// collects it in its declaration list. SshEngine reads the list that GetActiveDeclarations
/// returns: pk() is the local name and pw() the value.
/// </summary>
internal sealed class XmlDeclaration {
	private string name;
	private string namespaceUri;
	private string prefix;
	private string value;

	public XmlDeclaration(string name, string namespaceUri, string prefix, string value) {
		this.name = name;
		this.namespaceUri = namespaceUri;
		this.prefix = prefix;
		this.value = value;
	}

	public string pk() {
		return this.name;
	}

	public string pw() {
		return this.value;
	}
}

}
