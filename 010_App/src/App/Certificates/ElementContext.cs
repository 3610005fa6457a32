using System;

namespace App.Certificates {

/// <summary>
/// One node of the tree the XML parser builds when SetBuildTree(true) is on. aar holds the
/// element's attribute declarations, aas its text, aav the position where its content starts,
/// aaw where its content ends and aau where its end tag ends. A node is added to its parent's
/// children (kc) when its end tag is read.
/// </summary>
internal sealed class ElementContext {
	internal NativeObjectList aar;
	internal TextBuilder aas = new TextBuilder(16);
	internal int aau;
	internal int aav;
	internal int aaw;
	private ElementContext parent;
	private QualifiedName name;
	private NativeObjectList children = new NativeObjectList();

	public ElementContext(ElementContext parent, QualifiedName name, NativeObjectList declarations, NativeObjectList namespaceDeclarations, int markupStart, int contentStart) {
		this.parent = parent;
		this.name = name;
		this.aar = declarations;
		this.aav = contentStart;
		this.aaw = contentStart;
		this.aau = contentStart;
	}

	/// <summary>
	/// Returns the parent node, or null for the outermost element.
	/// </summary>
	public ElementContext pk() {
		return this.parent;
	}

	public void kc(ElementContext child) {
		this.children.Add(child);
	}

	/// <summary>
	/// Walks the rest of the path from this node. In an absolute path the first part names this
	/// node itself; every other part names a child (by qualified or local name), "." stays and
	/// ".." goes to the parent. Gives null as soon as a part matches nothing.
	/// </summary>
	public ElementContext B(PathSplitter path, bool absolute) {
		ElementContext current = this;
		if (absolute && path.pf()) {
			if (!current.Matches(path.NextToken()))
				return null;
		}
		while (current != null && path.pf()) {
			string part = path.NextToken();
			if (part.Equals("."))
				continue;
			if (part.Equals("..")) {
				current = current.parent;
				continue;
			}
			ElementContext found = null;
			for (int i = 0; i < current.children.GetCount() && found == null; i++) {
				ElementContext child = (ElementContext) current.children.GetItem(i);
				if (child.Matches(part))
					found = child;
			}
			current = found;
		}
		return current;
	}

	private bool Matches(string part) {
		return part.Equals(this.name.qualifiedName) || part.Equals(this.name.s);
	}
}

}
