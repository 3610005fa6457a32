/*
 * A character-at-a-time markup tokenizer. Text fed through AppendText goes to ProcessChar, which
 * optionally caches each character and advances position, and then to HandleChar. HandleChar is a
 * state machine keyed on the int field state, and it collects names, attribute values, entities,
 * comments, CDATA, doctypes and processing instructions into the shared textBuffer, tokenBuffer
 * and entityBuffer. When a construct ends, helpers such as BeginElement, EndAttribute,
 * StartElement, EndElement and ResolveEntity resolve prefixes against a stack of namespace scopes
 * and pass the results to an optional IParserHandler through the Emit methods. With tree building
 * on, ElementContext nodes are chained as elements open and close, and FindNodeByPath searches
 * them. Reset emits pending text and clears buffers, stacks and state so another document can be
 * fed.
 */
namespace App.Certificates {
using System;
using System.Collections;

/// <summary>
/// Keeps all parse progress in instance fields, so one instance handles one stream at a time. State
/// carries over between AppendText calls, so a tag split across two chunks is finished by the
/// second call.
/// </summary>
internal sealed class XmlTextParser : TimedCodec
{
        /// <summary>
        /// Handles one named option. For a query it returns the current value as a string, for
        /// example "True", by concatenating with CodecBase.EmptyString. For a set it stores the new
        /// value and falls through to return EmptyString. Names not matched here go to the base
        /// class, and so does a query for "HasXPath", because that branch requires a non-query.
        /// </summary>
        protected internal override string ApplyConfig (ChannelOptions options)
        {
                if (options.NameEquals ("IgnoreBadAttributePrefixes"))
                {
                        if (options.IsQuery ())
                                return CodecBase.EmptyString + IgnoresBadAttributePrefixes();

                        SetIgnoreBadAttributePrefixes (options.GetBoolValue ());
                } else if (options.NameEquals ("IgnoreBadElementPrefixes"))
                {
                        if (options.IsQuery ())
                                return CodecBase.EmptyString + IgnoresBadElementPrefixes();
                        
                        SetIgnoreBadElementPrefixes (options.GetBoolValue ());
                } else if (options.NameEquals ("CacheContent"))
                {
                        if (options.IsQuery ())
                                return CodecBase.EmptyString + IsCacheEnabled();

                        SetCacheContent (options.GetBoolValue ());
                } else if (options.NameEquals ("HTMLComments"))
                {
                        if (options.IsQuery ())
                                return CodecBase.EmptyString + htmlComments;
                        
                        htmlComments = options.GetBoolValue ();
                } else if (options.NameEquals ("ResolveXPathOnSet"))
                {
                        if (options.IsQuery ()) {
                                return CodecBase.EmptyString + resolveXPathOnSet;
                        }
                        resolveXPathOnSet = options.GetBoolValue ();
                } else if (options.NameEquals ("CustomNamespace"))
                {
                        // A query returns only the empty string, because declarations are added
                        // one at a time and are not read back here.
                        if (options.IsQuery())
                                return CodecBase.EmptyString;

                        // The option value is expected in the form "prefix:uri", which
                        // AddNamespaceDeclaration splits at the first colon.
                        AddNamespaceDeclaration (options.GetValue());
                } else if (options.NameEquals ("PreserveWhitespace"))
                {
                        if (options.IsQuery ())
                                return CodecBase.EmptyString + preserveWhitespace;
                        
                        preserveWhitespace = options.GetBoolValue ();
                } else if (options.NameEquals ("ErrorOnEmptyAttr"))
                {
                        if (options.IsQuery ())
                                return CodecBase.EmptyString + this.errorOnEmptyAttr;

                        this.errorOnEmptyAttr = options.GetBoolValue ();
                } else if (options.NameEquals ("HasXPath") && !options.IsQuery ())
                {
                        // Evaluates the given path against the tree at this moment and reports the
                        // result as "True" or "False" instead of storing anything.
                        return CodecBase.EmptyString + this.ResolvesPath (options.GetValue());
                }

                else
                        return base.ApplyConfig (options);

                // Every set branch ends here, so a successful set always returns the empty string.
                return CodecBase.EmptyString;
        }

        /// <summary>
        /// Registers a prefix binding from outside the markup. The string is split at its first
        /// colon, so "p:urn:x" gives prefix "p" and namespace "urn:x". A string with no colon is
        /// ignored, and a null string throws from IndexOf.
        /// </summary>
        public void AddNamespaceDeclaration (string declaration)
        {
                int index = declaration.IndexOf (":");
                if (index > -1)
                {
                        string prefix = ByteSegments.Substring (declaration, 0, index);
                        string ns = ByteSegments.SubstringFrom (declaration, index + 1);
                        NamespaceEntry pair = new NamespaceEntry (ns, prefix);
                        // The pair is recorded in namespaceDeclarations while
                        // recordNamespaceDeclarations is true, which is its starting value.
                        if (this.recordNamespaceDeclarations)
                                namespaceDeclarations.Add (pair);

                        // When names have already been cached, the binding goes into the cache
                        // instead of a scope: each cached QualifiedName whose J equals the prefix
                        // and whose k is empty gets k set to the namespace. Names with a non-empty
                        // k are left as they are.
                        if (ThreadWaiter.GetCount (qualifiedNameCache) > 0)
                        {
                                IEnumerator en = ThreadWaiter.GetKeyEnumerator (qualifiedNameCache);
                                while (en.MoveNext ())
                                {
                                        string key = (string) en.Current;
                                        QualifiedName name = (QualifiedName) ThreadWaiter.GetValue (qualifiedNameCache, key);
                                        if (name.J.Equals (prefix) && name.k.Equals (""))
                                                name.k = ns;
                                }
                        } 
                        else
                        {
                                // Before any element has been opened the stack is empty, so a null
                                // slot is pushed to give the declaration a scope. BeginElement
                                // pushes above it and EndElement pops back to it, so this slot
                                // stays until ResetState clears the stack.
                                if ( namespaceStack.GetCount() == 0 )
                                        namespaceStack.Add (null);

                                int idx = namespaceStack.GetCount() - 1;
                                NativeObjectList scope = (NativeObjectList) namespaceStack.GetItem (idx);
                                // A scope slot stays null until its first declaration arrives, so
                                // the list is created here on demand.
                                if ( scope == null ) {
                                        scope = new NativeObjectList();
                                        namespaceStack.l (scope, idx);
                                }
                                scope.Add (pair);
                        }
                }
        }

        /// <summary>
        /// Bit 1 of prefixFlags controls attributes and bit 2 controls elements. With the starting
        /// value 3, both kinds of unknown prefix are reported instead of thrown.
        /// </summary>
        public void SetIgnoreBadAttributePrefixes (bool b)
        {
                prefixFlags = b ? prefixFlags | 1 : prefixFlags & ~1;
        }

        public bool IgnoresBadAttributePrefixes ()
        {
                return (prefixFlags & 1) != 0;
        }

        public void SetIgnoreBadElementPrefixes (bool b)
        {
                // For example, with prefixFlags at 3, passing false gives 3 & ~2 = 1, which clears
                // the element bit and keeps the attribute bit.
                prefixFlags = b ? prefixFlags | 2 : prefixFlags & ~2;
        }

        public bool IgnoresBadElementPrefixes ()
        {
                return (prefixFlags & 2) != 0;
        }

        /// <summary>
        /// The handler is kept only when handlerSource implements IParserHandler. Otherwise handler
        /// stays null, and every Emit method and ReportError does nothing.
        /// </summary>
        public XmlTextParser (object handlerSource, object owner) : base (owner)
        {
                if (handlerSource is IParserHandler)
                        this.handler = (IParserHandler) handlerSource;

                // Content caching is on from the start. Setting contentCache before Initialize
                // lets ResetState truncate it on the first run.
                this.contentCache = new TextBuilder();
                Initialize ();
        }

        /// <summary>
        /// Allocates every buffer and list before ResetState runs, because ResetState truncates and
        /// clears them and would fail on null references.
        /// </summary>
        private void Initialize ()
        {
                textBuffer = new TextBuilder();
                entityBuffer = new TextBuilder (16);
                tokenBuffer = new TextBuilder (16);
                entityText = new TextBuilder (16);
                elementStack = new NativeObjectList();
                namespaceStack = new NativeObjectList();
                declarations = new NativeObjectList();
                namespaceDeclarations = new NativeObjectList();
                ResetState ();
        }

        /// <summary>
        /// Returns the tokenizer to plain text content (state 0) with empty buffers, no open
        /// elements and no namespace scopes. previousChar and charBeforePrevious start as spaces so
        /// that lookbehind tests such as previousChar == '/' cannot match at the first character.
        /// qualifiedNameCache is not cleared here, so cached names outlive a reset.
        /// </summary>
        private void ResetState ()
        {
                state = 0;
                previousChar = ' ';
                charBeforePrevious = ' ';
                inScript = false;
                
                textBuffer.Truncate (0);
                entityBuffer.Truncate (0);
                tokenBuffer.Truncate (0);
                entityText.Truncate (0);

                elementName = "";
                attributeName = "";
                position = 0;
                markupStart = 0;

                elementStack.Clear ();
                namespaceStack.Clear ();
                currentElement = null;
                rootElement = null;
                declarations.Clear ();
                namespaceDeclarations.Clear ();
                // Starts with the shared empty binding, whose prefix and URI are both empty
                // strings.
                activeDefaultNamespace = this.emptyNamespace;

                // contentCache is null when caching has been turned off through SetCacheContent.
                if ( contentCache != null )
                        contentCache.Truncate ( 0 );

                // The encoding returns to utf-8 on every reset; an encoding pseudo-attribute in a
                // processing instruction can change it later.
                SetEncoding ("utf-8");
        }

        /// <summary>
        /// Turning caching on always replaces the cache with a new buffer that has 65536 characters
        /// of capacity, so any content cached before is dropped. Turning it off discards the cache.
        /// </summary>
        public void SetCacheContent (bool b)
        {
                if (b)
                        contentCache = new TextBuilder (65536);
                else
                        contentCache = null;
        }

        public bool IsCacheEnabled ()
        {
                return contentCache != null;
        }

        /// <summary>
        /// Returns rootElement.aar when a root context is set. Otherwise it returns the list of
        /// attributes collected so far for the element that is being opened.
        /// </summary>
        public NativeObjectList GetActiveDeclarations ()
        {
                return (rootElement != null) ? rootElement.aar : this.declarations;
        }

        /// <summary>
        /// Attributes accumulate in declarations until StartElement hands the list to the new
        /// ElementContext and starts a fresh list for the next element.
        /// </summary>
        internal void AddDeclaration (string name, string namespaceUri, string prefix, string value)
        {
                declarations.Add (new XmlDeclaration(name, namespaceUri, prefix, value));
        }

        public int GetNamespaceDeclarationCount ()
        {
                return namespaceDeclarations.GetCount();
        }
        
        /// <summary>
        /// Turning tree building on also turns on namespace awareness, which enables prefix
        /// resolution, the balance check on closing tags and error 204 for malformed tags. Turning
        /// it off leaves namespaceAware as it was. In this class namespaceAware is assigned nowhere
        /// else.
        /// </summary>
        public void SetBuildTree (bool b)
        {
                this.buildTree = b;
                if (b)
                        this.namespaceAware = true;
        }

        /// <summary>
        /// Feeds each character to ProcessChar in order. A null string throws, and an empty string
        /// changes nothing.
        /// </summary>
        public void AppendText (string s)
        {
                for (int i = 0; i < s.Length; ++i)
                        ProcessChar (s[i]);
        }

        /// <summary>
        /// FlushText(0) runs first so that text still buffered is emitted as a text event before
        /// ResetState truncates the buffer.
        /// </summary>
        public void Reset ()
        {
                FlushText ( 0 );
                ResetState ();
                this.currentXPath = "";
                ResolvesPath (null);
        }

        /// <summary>
        /// Returns false for null, "" and ".", and whenever no element context is open. Otherwise
        /// the path resolves when FindNodeByPath finds a node.
        /// </summary>
        public bool ResolvesPath (string path)
        {
                if (path == null || path.Equals ("") || path.Equals ("."))
                        return false;
                if (currentElement == null)
                        return false;
                return FindNodeByPath (path) != null;
        }

        /// <summary>
        /// A leading "/" marks the path as absolute and is removed before splitting on "/". A
        /// relative path starts from rootElement when one is set, and an absolute path starts from
        /// currentElement.
        /// </summary>
        public ElementContext FindNodeByPath (string path)
        {
                ElementContext current;
                bool absolute = false;

                if (path.StartsWith ("/"))
                {
                        absolute = true;
                        path = ByteSegments.SubstringFrom (path, 1);
                }

                current = null;
                if (!absolute && this.rootElement != null)
                        current = this.rootElement;
                else
                        current = this.currentElement;

                PathSplitter iterator = new PathSplitter (path, "/");
                // When the splitter's pf() is true and a start node exists, the result is
                // current.B(iterator, absolute). Otherwise the start node itself is returned, and
                // it may be null.
                if (iterator.pf() && current != null)
                        current = current.B (iterator, absolute);

                return current;
        }

        /// <summary>
        /// Recognizes space, tab, line feed, carriage return and form feed, plus any character
        /// listed in extraWhitespaceChars. That list starts empty, so IndexOf returns -1 for it.
        /// </summary>
        private bool IsWhitespace (char c)
        {
                switch (c)
                {
                    case ' ':
                    case '\t':
                    case '\n':
                    case '\r':
                    case '\f':
                        return true;
                }

                return extraWhitespaceChars.IndexOf (c) != -1;
        }

        /// <summary>
        /// Accepts ASCII letters and digits, '.', '-', '_' and ':', plus anything in
        /// extraNameChars. Other non-ASCII letters do not count as name characters unless they are
        /// added to that list.
        /// </summary>
        private bool IsNameChar (char c)
        {
                return (((c >= 'A') && (c <= 'Z')) || (((c >= 'a') && (c <= 'z')) || ((c >= '0') && (c <= '9')) || (((c == '.') || (c == '-')) || ((c == '_') || (c == ':')) || (extraNameChars.IndexOf (c) != -1))));
        }

        /// <summary>
        /// Digits, '.' and '-' are excluded here, so "&lt;1" or "&lt;-" after a '&lt;' is put back
        /// as literal text instead of starting a tag.
        /// </summary>
        private bool IsNameStartChar (char c)
        {
                return ((c >= 'A') && (c <= 'Z')) || ((c >= 'a') && (c <= 'z')) || ((c == '_') || (c == ':'));
        }

        private bool IsValidName (TextBuilder name)
        {
                return true;
        }

        private void AppendTextChar (char c)
        {
                textBuffer.Append (c);
        }

        private void AppendToText (string s)
        {
                textBuffer.Append (s);
        }

        /// <summary>
        /// Emits textBuffer according to mode. Mode 0 emits it all as text. Mode 1 emits it all as
        /// whitespace. Mode 2 splits off the trailing whitespace. Mode 3 emits the part before the
        /// trailing whitespace and keeps that whitespace buffered. Text events are also appended to
        /// the current element's aas when building a tree. Any other mode just empties the buffer.
        /// </summary>
        private void FlushText (int mode)
        {
                // An empty buffer produces no event at all, so callers can flush freely before
                // every piece of markup.
                if (textBuffer.GetLength () == 0)
                        return;

                switch (mode)
                {
                    case 0:
                        {
                                string s = textBuffer.ToText();
#region Event
                                EmitText (s);
#endregion
                                if (this.buildTree && this.currentElement != null)
                                        currentElement.aas.Append (s);
                                break;
                        }
                    case 1:
#region Event
                        EmitWhitespace ( textBuffer.ToText() );
#endregion
                        break;
                    case 2:
                        {
                                int j = textBuffer.GetLength ();
                                // j counts back over trailing whitespace. For "ab \n", it stops at
                                // 2.
                                while (j > 0 && IsWhitespace (ByteSegments.Jk (textBuffer, j - 1)))
                                        j--;

                                // With preserveWhitespace on, the whole buffer counts as text, so
                                // the whitespace event below is skipped.
                                if (preserveWhitespace)
                                        j = textBuffer.GetLength();

                                // When j is above 0, ByteSegments.X(textBuffer, 0, j) is emitted
                                // as text. A buffer made only of whitespace skips this and
                                // produces only the whitespace event.
                                if (j > 0)
                                {
                                        string text = ByteSegments.X (textBuffer, 0, j);
#region Event
                                        EmitText (text);
#endregion
                                        if (this.buildTree && this.currentElement != null)
                                                currentElement.aas.Append (text);
                                }
                                if (j < textBuffer.GetLength ())
                                {
#region Event
                                        EmitWhitespace ( ByteSegments.Jp( this.textBuffer, j ) );
#endregion
                                }
                                break;
                        }
                    // Used when flushOnNewline is set. For "ab\n", "ab" is emitted and the "\n"
                    // stays buffered, so it can still be classed later by FlushText(2) or joined
                    // to more text.
                    case 3:
                        {
                                int j = textBuffer.GetLength ();
                                while (j > 0 && IsWhitespace (ByteSegments.Jk (textBuffer, j - 1)))
                                        j--;

                                if (j > 0) 
                                {
                                        String text = ByteSegments.X (textBuffer, 0, j);
#region Event
                                        EmitText (text);
#endregion
                                        if (this.buildTree && this.currentElement != null)
                                                currentElement.aas.Append (text);
                                }
                                // The buffer is replaced with one built from
                                // ByteSegments.Jp(this.textBuffer, j), and the method returns
                                // early so the truncation at the end does not discard it.
                                textBuffer = new TextBuilder(ByteSegments.Jp(this.textBuffer, j));
                                return;
                        }
                }

                textBuffer.Truncate(0);
        }

        /// <summary>
        /// Turns the name collected after '&amp;' into replacement text in entityText. Pending text
        /// is flushed first, so the entity event follows the text before it. The caller then
        /// appends entityText to the buffer of whichever state it returns to.
        /// </summary>
        private void ResolveEntity (char terminator)
        {
                FlushText (0);
                entityText.Truncate (0);

                string name = entityBuffer.ToText();

                // The predefined entities and decimal character references are decoded, whether
                // or not a tree is being built.
                {
                        if (name.Equals ("lt"))
                                entityText.Append ("<");
                        else if (name.Equals ("gt"))
                                entityText.Append(">");
                        else if (name.Equals ("amp"))
                                entityText.Append("&");
                        else if (name.Equals ("apos"))
                                entityText.Append("'");
                        else if (name.Equals ("quot"))
                                entityText.Append("\"");
                        else if (name.StartsWith ("#"))
                        {
                                try
                                {
                                        // Only decimal character references are handled. "&#65;"
                                        // gives 'A'. A hexadecimal form such as "&#x41;" fails to
                                        // parse, and because the exception is swallowed it is
                                        // passed through as written. Values above 0xFFFF wrap when
                                        // cast to char.
                                        char value = (char) int.Parse (ByteSegments.SubstringFrom (name, 1));
                                        entityText.Append (value);
                                }
                                catch (Exception)
                                {
                                }
                        }
                }

                // An unknown name, or a failed numeric reference, is written back as written.
                // "&nbsp;" stays "&nbsp;", and "&foo " becomes "&foo", with the space handled by
                // the caller. The ';' is added only when it was the character that ended the name.
                if (entityText.GetLength() == 0)
                {
                        entityText.Append ('&');
                        entityText.Append (name);
                        if (terminator == ';')
                                entityText.Append (terminator);
                }
#region Event
                // The handler receives the text in a one-element array and may replace it.
                // EmitEntityReference copies the element back into entityText, so a handler can
                // supply values for custom entities.
                this.EmitEntityReference (name, entityText);
#endregion
                // Cleared here so the next '&' starts collecting from empty, though the entity
                // states also truncate entityBuffer on entry.
                entityBuffer.Truncate( 0 );
        }

        /// <summary>
        /// Called when a start tag's name is complete. It takes the name from tokenBuffer and
        /// pushes an empty namespace scope before any attributes are read, so xmlns attributes on
        /// this tag land in its own scope before StartElement resolves the element's prefix.
        /// </summary>
        private void BeginElement ()
        {
                FlushText (0);
                elementName = tokenBuffer.ToText();
                tokenBuffer.Truncate (0);
                attributeName = "";

                PushNamespaceScope ();

                // elementStack records open tag names only in namespace-aware mode, where
                // EndElement checks closing tags against it.
                if (namespaceAware)
                        elementStack.Add(elementName);
        }

        /// <summary>
        /// Moves the attribute name out of tokenBuffer so the same buffer can collect the value.
        /// </summary>
        private void EndAttributeName ()
        {
                attributeName = tokenBuffer.ToText ();
                tokenBuffer.Truncate (0);
        }

        /// <summary>
        /// Completes one attribute, with the name in attributeName and the value in tokenBuffer. In
        /// namespace-aware mode, names starting with "xmlns" become bindings: "xmlns:a" binds
        /// prefix "a", and plain "xmlns" binds the empty prefix. Every other attribute is resolved
        /// and recorded through AddDeclaration.
        /// </summary>
        private void EndAttribute ()
        {
                if (namespaceAware && attributeName.StartsWith ("xmlns"))
                {
                        string prefix = "";
                        int index = attributeName.IndexOf (":");
                        if (index > 0)
                                prefix = ByteSegments.SubstringFrom (attributeName, index + 1);

                        string uri = tokenBuffer.ToText ();
                        NamespaceEntry entry = new NamespaceEntry (uri, prefix);
                        if (prefix.Equals ("xmlns"))
                        {
                                activeDefaultNamespace = entry;
                        }
                        if (this.recordNamespaceDeclarations)
                        {
                                namespaceDeclarations.Add (entry);
                        }
                        // The binding goes into the scope pushed by BeginElement for this tag, so
                        // it is visible to this element and its descendants until EndElement pops
                        // the scope.
                        AddNamespaceToScope (entry);
#region Event
                        NotifyNamespace (prefix, uri);
#endregion
                } else 
                {
                        // ResolveAttributeName runs even when namespace awareness is off. An
                        // unknown prefix throws only when attribute prefixes are not being
                        // ignored, and that exception is caught here and turned into an unresolved
                        // name built from the raw attribute name.
                        QualifiedName name;
                        try
                        {
                                name = ResolveAttributeName (attributeName);
                        }
                        catch (EngineException)
                        {
                                name = new QualifiedName (attributeName);
                        }
#region Event
                        AddDeclaration(name.s, name.k, name.J, tokenBuffer.ToText());
#endregion
                }
                // Both are cleared so that the next attribute on the same tag starts clean.
                attributeName = "";
                tokenBuffer.Truncate(0);
        }

        /// <summary>
        /// Handles a tag closed by "/&gt;". StartElement clears elementName and EndElement reads
        /// the tag name from tokenBuffer, so the name is copied into tokenBuffer first. This
        /// produces a start event and an end event, both with isEmpty set to true.
        /// </summary>
        private void HandleEmptyElement ()
        {
                tokenBuffer.Truncate(0);
                tokenBuffer.Append(elementName);
                StartElement (EmptyElement);
                EndElement (EmptyElement);
        }

        /// <summary>
        /// Reports a start tag whose attributes are complete. In namespace-aware mode an unknown
        /// prefix throws error 202 unless element prefixes are ignored; the same happens to an
        /// unprefixed element when no default namespace is in scope.
        /// </summary>
        private void StartElement (bool isEmpty)
        {
                QualifiedName name = null;

                if (namespaceAware)
                        name = ResolveElementName (elementName);
                else
                        name = new QualifiedName (elementName);

                // A case-insensitive "SCRIPT" element turns on script mode. In that mode, a start
                // tag read by state 1 is put back as text, while "</" still begins a closing tag.
                if (ByteSegments.EqualsIgnoreCase (elementName, "SCRIPT"))
                {
                        inScript = true;
                }
#region Event
                EmitStartElement (name.k, name.s, elementName, isEmpty);
#endregion
                if (buildTree)
                {
                        // The new context keeps its parent, the attributes collected for this tag,
                        // the namespace declaration list, the offset of its '<' and the position
                        // after its '>'. It then becomes currentElement.
                        currentElement = new ElementContext (this.currentElement, name, this.declarations, this.namespaceDeclarations, this.markupStart, this.position);
                }

                // A new list is needed because the old one may now belong to the element context.
                // Attributes of the next tag must not be added to it.
                declarations = new NativeObjectList();
                elementName = "";
        }

        /// <summary>
        /// Reports a closing tag whose name is in tokenBuffer. This covers both "&lt;/name&gt;" and
        /// the second half of an empty element. The tree cursor moves back to the parent, the tag
        /// is checked against elementStack, the element's namespace scope is popped, and the
        /// default namespace is looked up again.
        /// </summary>
        private void EndElement (bool isEmpty)
        {
                FlushText(0);
                string tagName = tokenBuffer.ToText();
                QualifiedName name = null;

                if (namespaceAware)
                        name = ResolveElementName (tagName);
                else
                        name = new QualifiedName (tagName);

                if (this.inScript && ByteSegments.EqualsIgnoreCase (tagName, "SCRIPT"))
                {
                        inScript = false;
                }
#region Event
                EmitEndElement (name.k, name.s, tagName, isEmpty);
#endregion
                if (buildTree && currentElement != null)
                {
                        // aau records the position after the closing tag. aaw takes aav for an
                        // empty element, and markupStart, the offset of the closing tag's '<',
                        // otherwise.
                        currentElement.aau = position;
                        if (isEmpty)
                                currentElement.aaw = currentElement.aav;
                        else
                                currentElement.aaw = markupStart;
                        // When currentElement.pk() is not null, kc is called on it with the
                        // current context, and pk() becomes the new currentElement. At the top
                        // level, currentElement stays as it is.
                        if (currentElement.pk() != null)
                        {
                                currentElement.pk().kc (currentElement);
                                currentElement = currentElement.pk();
                        }
                }

                if (namespaceAware)
                {
                        // A closing tag that fails the check against elementStack stops the parse
                        // with error 201, and the last entry is removed only after the check
                        // passes.
                        if (elementStack.pw () || !tagName.Equals (elementStack.pp()))
                                throw new EngineException (201, "Unbalanced element tag: " + tagName);

                        elementStack.RemoveItem (elementStack.GetCount()-1);

                        // For each binding declared on the element being closed, entry.pk() is
                        // passed to EmitCData, which calls handler.OnEndPrefixMapping.
                        NativeObjectList scope = (NativeObjectList) namespaceStack.GetItem( namespaceStack.GetCount () - 1 );
                        if (scope != null)
                        {
                                for ( int ii = 0; ii < scope.GetCount(); ii++ )
                                {
                                        NamespaceEntry entry = (NamespaceEntry) scope.GetItem ( ii );
                                        EmitCData ( entry.pk() );
                                }
                        }
                }

                PopNamespaceScope ();
                // Outer scopes are searched again after the pop. If no scope binds the empty
                // prefix, activeDefaultNamespace becomes null rather than the shared empty
                // binding.
                activeDefaultNamespace = FindNamespace ("");

                tokenBuffer.Truncate (0);
        }

        /// <summary>
        /// The comment body, without its "&lt;!--" and "--&gt;", is sent through EmitCharacters,
        /// which calls handler.OnComment.
        /// </summary>
        private void EndComment ()
        {
                FlushText (0);
                EmitCharacters (tokenBuffer.ToText ());

                tokenBuffer.Truncate (0);
        }

        /// <summary>
        /// Handles the text between "&lt;?" and "?&gt;", with the trailing '?' already removed by
        /// state 21. The part after the first space is scanned for name=value pairs, each of which
        /// is recorded as a declaration. An "encoding" pair, matched case-insensitively, changes
        /// the encoding that EmitText uses.
        /// </summary>
        private void EndProcessingInstruction ()
        {
                FlushText (0);
                string text = tokenBuffer.ToText();
                int i = text.IndexOf (" ");

                if (i > -1)
                {
                string attributes = ByteSegments.SubstringFrom (text, i+1);
                        
                        // For `xml version="1.0" encoding="UTF-8"` the loop reads indexes 1 and 3
                        // through kI, which gives version/1.0 and then encoding/UTF-8.
                        MatchResults matcher = AttributePattern.Match (attributes);

                        if (matcher.kl())
                                do
                                {
                                        string name = matcher.kI(1);
                                        string value = matcher.kI(3);

                                        if (ByteSegments.EqualsIgnoreCase (name, "encoding"))
                                        {
                                                SetEncoding (value);
                                        }

                                        declarations.Add (new XmlDeclaration(name, "", "", value));
                                } while (matcher.kM());
                }

                // The whole instruction text is passed on. The pairs gathered from it are then
                // cleared so they are not attached to the next element as attributes.
                EmitDeclaration (text);
                declarations.Clear ();
                tokenBuffer.Truncate(0);
        }

        /// <summary>
        /// Handles a declaration such as a doctype. tokenBuffer holds everything after "&lt;!" up
        /// to the closing '&gt;', including an internal subset in brackets and any quoted parts. It
        /// is sent through EmitComment, which calls handler.OnMeta.
        /// </summary>
        private void EndDoctype ()
        {
                FlushText (0);
                EmitComment (tokenBuffer.ToText());
                tokenBuffer.Truncate(0);
        }

        /// <summary>
        /// Handles a marked section. tokenBuffer holds the keyword read between "&lt;![" and the
        /// second '[', and textBuffer holds the body. Both go to EmitAttribute, which calls
        /// handler.OnSpecialSection. When building a tree, only a section whose keyword is exactly
        /// "CDATA" is added to the current element's text.
        /// </summary>
        private void EndCData ()
        {
                EmitAttribute(tokenBuffer.ToText().Trim(), textBuffer.ToText());
                if (this.buildTree && tokenBuffer.ToText().Equals ("CDATA"))
                {
                        if (currentElement != null)
                        {
                                currentElement.aas.Append (textBuffer);
                        }
                }
                tokenBuffer.Truncate(0);
                textBuffer.Truncate(0);
        }

        /// <summary>
        /// A cache hit is checked again against the scopes now in effect, because the same prefix
        /// can be bound to a different URI in another part of the document. On a miss the name is
        /// split at its first colon: "a:b" gives prefix "a" and local part "b", while "b" and ":b"
        /// give an empty prefix and local part "b".
        /// </summary>
        private QualifiedName ResolveElementName (string qualifiedName)
        {
                QualifiedName ret = FindCachedName (qualifiedName);
                if (ret != null)
                {
                        string uri = LookupElementNamespace (ret.J);
                        if (uri != ret.k)
                        {
                                ret = GetOrCreateName (qualifiedName, ret.J, ret.s, uri);
                        }
                } else
                {
                        string name = qualifiedName;
                        int i = name.IndexOf (':');
                        string localName = ByteSegments.SubstringFrom (name, i + 1);
                        String prefix = "";

                        if (i > 0)
                                prefix = ByteSegments.Substring (name, 0, i);

                        string uri = LookupElementNamespace (prefix);
                        ret = GetOrCreateName (qualifiedName, prefix, localName, uri);
                }
                return ret;
        }

        /// <summary>
        /// Returns the URI bound to the prefix, including the empty prefix of an unprefixed
        /// element. When nothing binds it, error 202 is thrown, or, with element prefixes ignored,
        /// the error is passed to ReportException and "" is returned.
        /// </summary>
        private string LookupElementNamespace (string prefix)
        {
                NamespaceEntry entry = FindNamespace (prefix);
                if (entry == null)
                {
                        EngineException error;
                        error = new EngineException (202, "Unknown element prefix (can't find namespace).");
                        if (!IgnoresBadElementPrefixes())
                        {
                                throw error;
                        } else
                        {
                                ReportException (error);

                                return "";
                        }
                }
                else
                        return entry.pk();
        }

        /// <summary>
        /// Unprefixed attributes always get the empty namespace instead of the default one. The
        /// "xml" prefix is bound to its fixed namespace from the XML Namespaces standard without
        /// any lookup. Other unknown prefixes give error 203, or a reported error and "" when
        /// attribute prefixes are ignored.
        /// </summary>
        private string LookupAttributeNamespace (String prefix)
        {
                if (prefix == null || prefix.Length == 0)
                        return "";
                if (prefix.Equals ("xml"))
                        return "http://www.w3.org/XML/1998/namespace";
                NamespaceEntry entry = FindNamespace (prefix);
                if (entry == null)
                {
                        EngineException error;
                        error = new EngineException (203, "Unknown attribute prefix (can't find namespace).");
                        if (!IgnoresBadAttributePrefixes())
                        {
                                throw error;
                        } else
                        {
                                ReportException (error);

                                return "";
                        }
                }
                else
                        return entry.pk();
        }

        /// <summary>
        /// Looks up the plain qualified name. GetOrCreateName also stores each name with a
        /// non-empty URI under this key when it creates it, so the lookup finds the binding of the
        /// last name created.
        /// </summary>
        private QualifiedName FindCachedName (string qualifiedName)
        {
                return (QualifiedName) ThreadWaiter.GetValue (qualifiedNameCache, qualifiedName);
        }

        /// <summary>
        /// The cache key adds the URI when there is one: "a:b" in "urn:x" is stored as "a:b:urn:x".
        /// That key keeps the same qualified name under different bindings apart. A new entry with
        /// a URI is also stored under the plain qualified name for FindCachedName.
        /// </summary>
        internal QualifiedName GetOrCreateName (string qualifiedName, string prefix, string localName, string namespaceUri)
        {
                string key = qualifiedName;
                if (namespaceUri != null && namespaceUri.Length > 0)
                        key = key + ":" + namespaceUri;

                QualifiedName pair = (QualifiedName) ThreadWaiter.GetValue (qualifiedNameCache, key);
                if (pair == null)
                {
                        pair = new QualifiedName (prefix, localName, namespaceUri, qualifiedName);
                        ThreadWaiter.SetValue (qualifiedNameCache, key, pair);
                        if (namespaceUri != null && namespaceUri.Length > 0)
                                ThreadWaiter.SetValue (qualifiedNameCache, qualifiedName, pair);
                }

                return pair;
        }

        /// <summary>
        /// An empty stack is left alone, so an extra closing tag does not fail here.
        /// </summary>
        private void PopNamespaceScope ()
        {
                if (namespaceStack.GetCount() > 0) { 
                        namespaceStack.RemoveItem( namespaceStack.GetCount() - 1);
                }
        }

        /// <summary>
        /// A null slot means the element declared no bindings. AddNamespaceToScope replaces it with
        /// a list on the first xmlns attribute.
        /// </summary>
        private void PushNamespaceScope ()
        {
                namespaceStack.Add (null);
        }

        /// <summary>
        /// Adds to the innermost scope. That scope is the one BeginElement pushed for the tag whose
        /// attributes are being read, so the stack is not empty at this point.
        /// </summary>
        private void AddNamespaceToScope (NamespaceEntry entry)
        {

                int idx = namespaceStack.GetCount () - 1;
                NativeObjectList scope = (NativeObjectList) namespaceStack.GetItem (idx);

                if ( scope == null ) {
                        scope = new NativeObjectList();
                        namespaceStack.l (scope, idx);
                }

                scope.Add (entry);
        }

        /// <summary>
        /// Searches from the innermost scope outward, and within a scope in declaration order. The
        /// first match wins, so an inner binding hides an outer one for the same prefix. Null is
        /// treated as the empty prefix, and null is returned when no scope matches.
        /// </summary>
        private NamespaceEntry FindNamespace (string prefix)
        {
                prefix = ( prefix == null ) ? "" : prefix;

                int i = namespaceStack.GetCount () - 1;
                while (i >= 0)
                {
                        NativeObjectList scope = (NativeObjectList) namespaceStack.GetItem (i);
                        if (scope != null)
                        {
                                for (int j = 0; j < scope.GetCount(); j++)
                                {
                                        NamespaceEntry pair = (NamespaceEntry) scope.GetItem (j);
                                        if (prefix.Equals (pair.pp()))
                                                return pair;
                                }

                        }
                        i--;
                }
                
                return null;
        }

        /// <summary>
        /// Follows the same cache-then-split pattern as ResolveElementName, but uses the attribute
        /// rules for the namespace, so an attribute without a prefix resolves to "".
        /// </summary>
        private QualifiedName ResolveAttributeName (string qualifiedName)
        {
                QualifiedName ret = FindCachedName (qualifiedName);
                if (ret != null)
                {
                        string uri = LookupAttributeNamespace (ret.J);
                        if (uri != ret.k)
                        {
                                ret = GetOrCreateName (qualifiedName, ret.J, ret.s, uri);
                        }
                }
                else
                {
                        String localName = qualifiedName;
                        string uri = "";
                        String prefix = "";
                        int i = qualifiedName.IndexOf (':');
                        if (i > 0)
                        {
                                prefix = ByteSegments.Substring (qualifiedName, 0, i);
                                if (prefix.Equals ("xml"))
                                        uri = "http://www.w3.org/XML/1998/namespace";
                                localName = ByteSegments.SubstringFrom (qualifiedName, i + 1);
                        }
                        uri = LookupAttributeNamespace (prefix);
                        ret = GetOrCreateName (qualifiedName, prefix, localName, uri);
                }
                return ret;
        }

        /// <summary>
        /// Caches the raw character before parsing it. The position is incremented first, so the
        /// first character of the input gets position 1.
        /// </summary>
        protected internal void ProcessChar (char c)
        {
                if ( contentCache != null )
                        contentCache.Append ( c );
                
                position++;
                HandleChar (c);
        }

        /// <summary>
        /// Consumes one character in the current state. When a state cannot use the character, it
        /// switches state, calls HandleChar again with the same character and returns, which skips
        /// the previousChar update below so the character is recorded once. Exceptions thrown by
        /// error paths leave the state as it was at that point.
        /// </summary>
        private void HandleChar (char c)
        {
                switch (state)
                {
                    // State 8 follows a completed tag and collects whitespace. At the first other
                    // character, the whitespace is emitted as a whitespace event, unless
                    // preserveWhitespace is on and the character is not '<'; in that case it stays
                    // buffered and becomes leading text.
                    case 8:
                        if (IsWhitespace (c))
                        {
                                AppendTextChar (c);
                                break;
                        }

                        if (c == '<' || !preserveWhitespace)
                                FlushText (1);

                        state = 0;
                        HandleChar (c);
                        return;

                    // State 0 is plain text content. A '<' first emits the pending text with its
                    // trailing whitespace split off (mode 2), so the space in "a <b>" is reported
                    // as whitespace.
                    case 0:
                        if (c == '&')
                        {
                                entityBuffer.Truncate (0);
                                state = 14;
                        }
                        else if (c == '<')
                        {
                                FlushText (2);
                                tokenBuffer.Truncate (0);
                                state = 2;
                        }
                        else if (c == '\n')
                        {
                                AppendTextChar (c);
                                // flushOnNewline starts as true, so text is emitted line by line,
                                // and each line's trailing whitespace is carried into the next
                                // flush.
                                if (flushOnNewline)
                                        FlushText (3);
                        }
                        else
                        {
                                AppendTextChar (c);
                        }
                        break;

                    // '&' entity
                    case 14:
                        if (IsNameChar (c) || c == '#')
                        {
                                entityBuffer.Append ( c );
                        }
                        else
                        {
                                ResolveEntity (c);
                                AppendToText ( entityText.ToText() );
                                state = 0;
                                if (c != ';')
                                {
                                        HandleChar (c);
                                        return;
                                }
                        }
                        break;

                    // '&' entity in content
                    case 15:
                        if (IsNameChar (c) || c == '#')
                        {
                                entityBuffer.Append (c);
                        }
                        else
                        {
                                ResolveEntity (c);

                                tokenBuffer.Append (entityText.ToText());
                                state = 7;

                                if (c != ';')
                                {
                                        HandleChar (c);
                                        return;
                                }
                        }
                        break;

                    // '&" in attr. ' '
                    case 16:

                        if (IsNameChar (c) || c == '#')
                        {
                                entityBuffer.Append (c);
                        }
                        else
                        {
                                ResolveEntity (c);

                                tokenBuffer.Append (entityText.ToText());
                                state = 11;

                                if (c != ';')
                                {
                                        HandleChar (c);
                                        return;
                                }
                        }
                        break;

                    // '&' entity in attribute value...
                    case 17:
                        if (IsNameChar (c) || c == '#')
                        {
                                entityBuffer.Append ( c );
                        }
                        else
                        {
                                ResolveEntity (c);
                                tokenBuffer.Append (entityText.ToText ());
                                state = 12;

                                if (c != ';')
                                {
                                        HandleChar (c);
                                        return;
                                }
                        }
                        break;

                    // Processing instruction body. It ends only at "?>", and the '?' that was
                    // appended just before is removed. The guard handles a PI whose text is only
                    // "?", as in "<??>".
                    case 21:
                        if (c == '>' && previousChar == '?')
                        {
                                if ( tokenBuffer.GetLength() > 0 )
                                        tokenBuffer.Truncate(tokenBuffer.GetLength() - 1);
                                EndProcessingInstruction ();
                                state = 8;
                        } else
                        {
                                tokenBuffer.Append(c);
                        }
                        break;

                    // After "<!-". A second '-' starts a comment body; any other character turns
                    // the construct into a declaration read by state 23.
                    case 19:
                        if (c == '-')
                        {
                                tokenBuffer.Truncate (0);
                                state = 20;
                        } else
                        {
                                state = 23;
                                tokenBuffer.Append (c);
                        }
                        break;

                    // Comment body. A single '-' is held back until the next character shows
                    // whether it begins the closing "--".
                    case 20: // w/in comment...
                        if (c == '-')
                        {
                                state = 30;
                        } else
                        {
                                tokenBuffer.Append (c);
                        }
                        break;

                    case 30: // w/in comment, just found a '-'
                        if (c == '-') 
                        {
                                // The comment is emitted as soon as "--" is seen, before the
                                // closing '>' is checked.
                                EndComment ();
                                state = 31;
                        } else 
                        {
                                // A lone '-' was not the start of "--", so it is restored together
                                // with the current character: "a-b" stays intact.
                                tokenBuffer.Append (previousChar);
                                tokenBuffer.Append (c);
                                state = 20;
                        }
                        break;

                    // After "--" only '>' is accepted. With HTML comments on, extra '-' characters
                    // and whitespace are also tolerated before the '>'; a '-' after whitespace
                    // starts another comment.
                    case 31: // w/in comment, just found '--'
                        if (htmlComments) 
                        {
                                if (c == '-')
                                {
                                        state = previousChar == '-' ? 31 : 19;
                                        break;
                                }
                                else
                                        if (Char.IsWhiteSpace (c))
                                        break;
                        }
                        // Any character other than '>' after "--" throws error 204, even in HTML
                        // mode once the extra dashes and whitespace have been skipped.
                        if (c != '>')
                                throw new EngineException (204, "Invalid XML: extra characters in comment declaration.");

                        state = 8;
                        break;

                    // After "<![". Characters up to the next '[' form the section keyword, such as
                    // "CDATA". "]>" before any '[' ends a section with an empty body.
                    case 25:
                        if (c == '[')
                        {
                                state = 24;
                        }
                        else if (c == '>' && previousChar == ']')
                        {
                                tokenBuffer.Truncate(tokenBuffer.GetLength() - 1);
                                EndCData ();
                                state = 0;
                        } else
                        {
                                tokenBuffer.Append (c);
                        }
                        break;

                    // Marked-section body, which ends only at "]]>". Both ']' characters were
                    // already appended, so two are removed: "<![CDATA[a]]>" gives the body "a".
                    // Unlike other markup, this returns to state 0 rather than 8.
                    case 24:
                        if (c == '>' && previousChar == ']' && charBeforePrevious == ']') 
                        {
                                textBuffer.Truncate( textBuffer.GetLength() - 2 );
                                EndCData();
                                state = 0;
                        } else 
                        {
                                textBuffer.Append(c);
                        }
                        break;

                    // After "<!". '[' begins a marked section and '-' a possible comment. A bare
                    // "<!>" is dropped without any event, and anything else is read as a
                    // declaration such as a doctype.
                    case 22:
                        if (c == '[') 
                        {
                                state = 25;
                        } else if (c == '-') 
                        {
                                tokenBuffer.Append (c);
                                state = 19;
                        }
                        else if (c == '>')
                                state = 8;
                        else
                        {
                                state = 23;
                                tokenBuffer.Append (c);
                        }
                        break;

                    // Declaration body. '>' ends it only here, because the bracket and quote
                    // states 28, 27 and 26 do not look for '>'. In `<!DOCTYPE a [<!ENTITY e
                    // "x">]>`, the inner '>' therefore stays part of the text.
                    case 23:
                        if (c == '>') 
                        {
                                state = 8;
                                EndDoctype ();
                                break;
                        } else if (c == '[') 
                        {
                                state = 28;
                        } else if (c == '"') 
                        {
                                state = 27;
                        } else if (c == '\'') 
                        {
                                state = 26;
                        }
                        tokenBuffer.Append (c);
                        break;

                    case 28:
                        if (c == ']')
                                state = 23;
                        tokenBuffer.Append (c);
                        break;

                    case 26:
                        if (c == '\'')
                                state = 23;
                        tokenBuffer.Append (c);
                        break;

                    case 27:
                        if (c == '"')
                                state = 23;
                        tokenBuffer.Append (c);
                        break;

                    // The character just after '<'. position already counts this character, so
                    // position - 2 is the zero-based offset of the '<': in "x<a", 'a' is at
                    // position 3 and markupStart becomes 1.
                    case 2:
                        markupStart = position - 2;

                        if (IsNameStartChar (c) || (c == '/' || c == '?') || (c == '!'))
                        {
                                state = 1;
                                HandleChar (c);
                                return;
                        }

                        // A '<' that cannot start markup, as in "a < b", is put back into the
                        // text, and the character is handled again as text.
                        AppendTextChar ('<');
                        state = 0;
                        HandleChar (c);
                        return;

                    // Reads a tag name. Any character that cannot be part of a name ends it: '!'
                    // and '?' switch to declaration and instruction states, and "/" right after
                    // '<' begins a closing tag. Otherwise the start tag begins, and '>' completes
                    // it immediately.
                    case 1:
                        if (IsNameChar (c)) 
                        {
                                tokenBuffer.Append (c);
                        } else if (c == '!') 
                        {
                                tokenBuffer.Truncate(0);
                                FlushText (0);
                                state = 22;
                        } else if (c == '?') 
                        {
                                tokenBuffer.Truncate(0);
                                FlushText (0);
                                state = 21;
                        } else if (c == '/' && previousChar == '<') 
                        {
                                state = 13;
                        } else {
                                // Inside a script element the tag is written back as text, so "<b
                                // " within script content is passed on as characters.
                                if (inScript) 
                                {
                                        AppendTextChar ('<');
                                        AppendToText (tokenBuffer.ToText());
                                        state = 0;
                                        HandleChar (c);
                                        return;
                                }

                                if (!IsValidName (tokenBuffer)) 
                                {
                                        AppendTextChar ('<');
                                        AppendToText (tokenBuffer.ToText());
                                        state = 0;
                                        HandleChar (c);
                                        return;
                                }
                                BeginElement ();

                                if (c == '>') 
                                {
                                        if (previousChar == '/') 
                                        {
                                                HandleEmptyElement ();
                                        } else 
                                        {
                                                StartElement (NonEmptyElement);
                                        }
                                        state = 8;
                                } else 
                                {
                                        state = 3;
                                }
                        }
                        break;

                    // Inside a start tag between attributes. '/' is skipped here, and on '>' a '/'
                    // just before it marks an empty element: "<br/>" reaches this state at the '/'
                    // and ends here as an empty element.
                    case 3: // w/in 'open' element anticipating new attribute
                        if (this.IsWhitespace (c) || c == '/')
                        {
                                // ignore it, waiting on next attr
                        } 
                        else if (c == '>') 
                        {
                                if (previousChar == '/') 
                                {
                                        HandleEmptyElement();
                                } else 
                                {
                                        StartElement(NonEmptyElement);
                                }
                                state = 8;
                        }
                        else 
                        {
                                tokenBuffer.Append(c);
                                state = 4;
                        }
                        break;

                    // The attribute name ends at whitespace, '>', '=' or '/'. Except for '=', a
                    // name without a value is recorded at once with an empty value, so "<input
                    // disabled>" records "disabled" with "".
                    case 4: // w/in attribute name
                        if (!this.IsWhitespace(c) && c != '>' && c != '=' && c != '/')
                        {
                                tokenBuffer.Append( c );
                        } else
                        {
                                EndAttributeName ();
                                if (IsWhitespace (c)) 
                                {
                                        state = 5;
                                } else 
                                {
                                        if (c != '=')
                                        {
                                                EndAttribute ();
                                        }
                                        if (c == '>') 
                                        {
                                                if (previousChar == '/') 
                                                {
                                                        HandleEmptyElement ();
                                                } else 
                                                {
                                                        StartElement (NonEmptyElement);
                                                }
                                                state = 8;
                                                break;
                                        }
                                        state = c != '=' ? 3 : 6;
                                }
                        }
                        break;

                    // After an attribute name and whitespace. Only '=' introduces a value; any
                    // other character records the name with an empty value and then continues.
                    case 5: // after attribute name, anticipating '='
                        if (IsWhitespace (c))
                        {
                                // eat it, still in the void
                        } else
                        {
                                switch (c)
                                {
                                        case '>':
                                                EndAttribute ();
                                                if (previousChar == '/')
                                                {
                                                        HandleEmptyElement ();
                                                }
                                                else
                                                {
                                                        StartElement (NonEmptyElement);
                                                }
                                                state = 8;
                                                break;

                                        case '=':
                                                state = 6;
                                                break;

                                        case '/':
                                                EndAttribute ();
                                                state = 3;
                                                break;

                                        default:
                                                EndAttribute ();
                                                // A new name begins, as in "<a x y>". The previous
                                                // name "x" was just recorded, and "y" starts
                                                // collecting.
                                                tokenBuffer.Append (c);
                                                state = 4;
                                        break;
                                }
                        }
                        break;

                    // After '='. Whitespace is skipped, a quote picks the quoted-value state, and
                    // '&' starts an entity at the start of an unquoted value.
                    case 6: // after '=', anticipating the attribute value
                        if (IsWhitespace (c))
                        {
                        }
                        else
                        {
                                switch (c)
                                {
                                        case '>':
                                                // "<a x=>" throws error 204 in namespace-aware mode;
                                                // otherwise the attribute is recorded with an empty
                                                // value.
                                                if (namespaceAware)
                                                        throw new EngineException (204, "Invalid XML markup.");
                                                EndAttribute ();
                                                if (previousChar == '/')
                                                {
                                                        HandleEmptyElement ();
                                                }
                                                else
                                                {
                                                        StartElement (NonEmptyElement);
                                                }
                                                state = 8;
                                                break;

                                        case '\'':
                                                state = 11;
                                                break;

                                        case '"':
                                                state = 12;
                                                break;

                                        case '&':
                                                entityBuffer.Truncate (0);
                                                state = 15;
                                                break;

                                        default:
                                                tokenBuffer.Append (c);
                                                state = 7;
                                                break;
                                }
                        }
                        break;

                    // Unquoted value, which ends at whitespace or '>'.
                    case 7: // w/in unquoted attribute value
                        if (c == '&')
                        {
                                entityBuffer.Truncate (0);
                                state = 15;
                        } else 
                        {
                                if (IsWhitespace (c) || c == '>')
                                {
                                        // In "<a b=c/>" the '/' was collected as part of the
                                        // value, so it is cut off before the attribute is
                                        // recorded, and the tag is completed as empty.
                                        if (c == '>' && previousChar == '/') 
                                        {
                                                tokenBuffer.Truncate(tokenBuffer.GetLength() - 1);
                                        }
                                        EndAttribute ();
                                        if (c == '>')
                                        {
                                                if (previousChar == '/') 
                                                {
                                                        HandleEmptyElement ();
                                                } else 
                                                {
                                                        StartElement (NonEmptyElement);
                                                }
                                                state = 8;
                                        } else 
                                        {
                                                state = 3;
                                        }
                                } else 
                                {
                                        tokenBuffer.Append (c);
                                }
                        }
                        break;

                    // Single-quoted value. Only the closing quote ends it, so whitespace, '>' and
                    // '"' are kept: a='x>y' gives "x>y".
                    case 11:
                        switch (c)
                        {
                            case '\'':
                                EndAttribute();
                                state = 3;
                                break;

                            case '&': 
                                entityBuffer.Truncate (0);
                                state = 16;
                                break;

                            default:
                                tokenBuffer.Append (c);
                                break;
                        }
                        break;

                    // Double-quoted value, which works the same way with '"' as the closing
                    // character.
                    case 12:
                        switch (c)
                        {
                            case '"':
                                EndAttribute();
                                state = 3;
                                break;

                            case '&':
                                entityBuffer.Truncate (0);
                                state = 17;
                                break;

                            default:
                                tokenBuffer.Append (c);
                                break;
                        }
                        break;

                    // Closing-tag name after "</". A first character that cannot start a name puts
                    // "</" back into the text. The name ends at the first character that is not a
                    // name character, which is then handled by state 29.
                    case 13:
                        if (previousChar == '/' && !IsNameStartChar (c))
                        {
                                AppendToText ("</");
                                state = 0;
                                HandleChar (c);
                        }
                        else if (IsNameChar (c))
                        {
                                tokenBuffer.Append (c);
                        }
                        else
                        {
                                state = 29;
                                HandleChar (c);
                        }
                        break;

                    // Whitespace after a closing name is skipped. The next character completes the
                    // tag; if that character is not '>', state 18 skips ahead to the '>'.
                    case 29:
                        if (!IsWhitespace (c))
                        {
                                if (!IsValidName (tokenBuffer))
                                {
                                        AppendToText ("</");
                                        AppendToText (tokenBuffer.ToText ());
                                        state = 0;
                                        HandleChar (c);
                                        return;
                                } 

                                EndElement (NonEmptyElement);
                                state = (c == '>') ? 8 : 18;
                        }
                        break;

                    // Extra characters inside a closing tag throw error 204 in namespace-aware
                    // mode; otherwise they are skipped up to '>', after which text resumes in
                    // state 0 instead of state 8.
                    case 18:
                        if (namespaceAware)
                                throw new EngineException (204, "Invalid XML markup.");

                        if (c == '>')
                                state = 0;
                        break;
                    default:
                        break;
                }

                // Records the two most recent consumed characters for the lookbehind checks such
                // as "]]>", "?>" and "/>".
                charBeforePrevious = previousChar;
                previousChar = c;
                ThrowPendingErrors ();
        }

        /// <summary>
        /// Converts the text to bytes in the current encoding before passing it to the handler. The
        /// encoding is utf-8 after a reset, or whatever an encoding pseudo-attribute set.
        /// </summary>
        public void EmitText (string s)
        {
                if ( handler != null )
                        handler.OnCharacters( ByteSegments.GetBytes( s, GetEncoding() ) );
        }

        /// <summary>
        /// Used for doctype-style declarations, which reach the handler through OnMeta.
        /// </summary>
        public void EmitComment (string s)
        {
                if ( handler != null )
                        handler.OnMeta ( s );
        }

        /// <summary>
        /// Called by EndElement once for each binding going out of scope, and forwards the value to
        /// OnEndPrefixMapping.
        /// </summary>
        public void EmitCData (String s)
        {
                if ( handler != null )
                        handler.OnEndPrefixMapping ( s );
        }

        public void EmitWhitespace (String s)
        {
                if ( handler != null )
                        handler.OnIgnorableWhitespace ( s );
        }

        /// <summary>
        /// The one-element array lets the handler replace the text. Without a handler, entityText
        /// keeps the text ResolveEntity built.
        /// </summary>
        public void EmitEntityReference (String name, TextBuilder text)
        {
                if ( handler != null ) 
                {
                        string[] values = new string[1];
                        values[0] = text.ToText();
                        handler.OnEvalEntity (name, values);
                        text.Truncate (0);
                        text.Append (values[0]);
                }
        }

        public void EmitStartElement (String namespaceUri, String localName, String qualifiedName, bool isEmpty)
        {
                if ( handler != null ) 
                        handler.OnStartElement (namespaceUri, localName, qualifiedName, isEmpty);
        }

        public void EmitEndElement (String namespaceUri, String localName, String qualifiedName, bool isEmpty)
        {
                if ( handler != null )
                        handler.OnEndElement (namespaceUri, localName, qualifiedName, isEmpty);
        }

        public void NotifyNamespace (string prefix, string uri)
        {
                if ( handler != null )
                        handler.OnStartPrefixMapping (prefix, uri);
        }

        public void EmitDeclaration (String s)
        {
                if ( handler != null )
                        handler.OnProcessingInstruction ( s );
        }

        /// <summary>
        /// Used for comment bodies, which reach the handler through OnComment.
        /// </summary>
        public void EmitCharacters (String s)
        {
                if ( handler != null )
                        handler.OnComment ( s );
        }

        /// <summary>
        /// Used for marked sections; it passes the keyword and the body to OnSpecialSection.
        /// </summary>
        public void EmitAttribute (String name, String value)
        {
                if ( handler != null )
                        handler.OnSpecialSection ( name, value );
        }

        public override void ReportError (int code, string message)
        {
                if ( handler != null )
                        handler.OnErrorOccurred (code, message);
        }

        /// <summary>
        /// Names of open start tags, kept only in namespace-aware mode and checked against each
        /// closing tag.
        /// </summary>
        protected internal NativeObjectList elementStack;
        /// <summary>
        /// One slot per open element, plus an optional bottom slot. Each slot is null or a list of
        /// NamespaceEntry objects declared on that element.
        /// </summary>
        protected internal NativeObjectList namespaceStack;
        protected internal NativeObjectList namespaceDeclarations;
        /// <summary>
        /// Maps plain qualified names, and "qualified:uri" keys, to QualifiedName objects.
        /// ResetState does not clear it.
        /// </summary>
        protected internal Hashtable qualifiedNameCache = new Hashtable();
        private bool recordNamespaceDeclarations = true;
        private string currentXPath = "";
        private bool resolveXPathOnSet = true;
        /// <summary>
        /// Attributes collected for the tag being read, later given to its ElementContext.
        /// </summary>
        protected internal NativeObjectList declarations;
        protected internal ElementContext currentElement;
        protected internal ElementContext rootElement;
        private NamespaceEntry activeDefaultNamespace;
        private NamespaceEntry emptyNamespace = new NamespaceEntry ("", "");
        private string extraNameChars = "";
        private string extraWhitespaceChars = "";
        /// <summary>
        /// The starting value 3 sets both bits, so unknown element and attribute prefixes are
        /// reported instead of thrown.
        /// </summary>
        private int prefixFlags = 3;
        private bool flushOnNewline = true;
        private bool inScript;
        private bool preserveWhitespace;
        private bool errorOnEmptyAttr;
        /// <summary>
        /// The current tokenizer state. Its values are the case labels in HandleChar, and 0 is
        /// plain text.
        /// </summary>
        private int state;
        private char previousChar; 
        private char charBeforePrevious;
        private TextBuilder textBuffer;
        private TextBuilder entityBuffer;
        /// <summary>
        /// Count of characters fed since the last reset, used to record where element contexts
        /// start and end.
        /// </summary>
        private int position; 
        /// <summary>
        /// Zero-based offset of the '&lt;' of the most recent markup, set in state 2.
        /// </summary>
        private int markupStart;
        private static bool EmptyElement = true;
        private static bool NonEmptyElement = false;
        private TextBuilder tokenBuffer;
        private TextBuilder entityText;
        protected internal TextBuilder contentCache;
        private string elementName;
        private string attributeName;
        private bool namespaceAware;
        private bool buildTree;
        private bool htmlComments;
        /// <summary>
        /// Group 1 captures the name and group 2 an optional opening quote. Group 3 takes
        /// characters up to the matching quote, or word characters when unquoted, and \2? allows
        /// the same closing quote. `encoding="UTF-8"` gives name "encoding" and value "UTF-8".
        /// </summary>
        private static RegexMatcher AttributePattern = new RegexMatcher ("(\\w*)=(\"|')?((?:(?<=')[^']*)|(?:(?<=\")[^\"]*)|[\\w]*)\\2?");
        private IParserHandler handler = null;
}

}
