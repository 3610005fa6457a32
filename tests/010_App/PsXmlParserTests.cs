using System.Linq;
using System.Reflection;
using App.Certificates;
using nsoftware.RaldaRix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The PowerShell client engine's reply parsing: SshEngine feeds each reply to its
    /// XmlTextParser, which reports elements back to the engine with their attributes as
    /// XmlDeclaration entries. A parser that builds a tree (ElementContext) resolves paths
    /// (PathSplitter) through its names (QualifiedName) and namespace scopes (NamespaceEntry).
    /// </summary>
    public class PsXmlParserTests
    {
        [Fact]
        public void SshEngine_TurnsTheReplyIntoOutputItems()
        {
            SshEngine engine = new SshEngine(new object(), new object());
            XmlTextParser parser = new XmlTextParser(engine, engine);
            // The engine creates its parser per command (NormalExecute); here it is given one.
            typeof(SshEngine).GetField("ps", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(engine, parser);
            parser.AppendText("<psobjlist><psobj baseType=\"System.String\"><prop name=\"Length\" type=\"System.Int32\" isnull=\"false\" value=\"5\"/>" +
                "<prop name=\"Gone\" isnull=\"true\" value=\"x\"/></psobj><netobj type=\"System.Int32\" value=\"42\"/></psobjlist>");

            Assert.Equal(2, engine.GetReadTimeout());
            engine.SetOutputIndex(0);
            Assert.Equal("System.String", engine.GetKeyExchangeAlgorithms());
            Assert.Equal("5", engine.GetOutputParameterValue("Length"));
            Assert.Equal("", engine.GetOutputParameterValue("Gone"));
            // Psclient.OutputProperties wraps this table; ToList copies it out through CopyTo.
            Assert.Equal("5", new PSPropertyMap(engine.GetEncryptionAlgorithms()).ToList().Single(p => p.Value.Name == "Length").Value.Value);
            engine.SetOutputIndex(1);
            Assert.Equal("System.Int32", engine.GetKeyExchangeAlgorithms());
            Assert.Equal("42", engine.GetMacAlgorithms());
        }

        [Fact]
        public void XmlTextParser_ResolvesPathsInTheTreeItBuilt()
        {
            XmlTextParser parser = new XmlTextParser(new object(), new object());
            parser.SetBuildTree(true);
            parser.AppendText("<root xmlns:p=\"urn:p\" xml:lang=\"en\"><a><p:b k=\"v\">x</p:b></a><c d/><e f /></root>");

            Assert.True(parser.ResolvesPath("/root/a/p:b"));
            Assert.True(parser.ResolvesPath("a/b"));
            Assert.True(parser.ResolvesPath("a/b/../../c"));
            Assert.False(parser.ResolvesPath("/root/x"));
            Assert.False(parser.ResolvesPath("/a"));
            // A value-less attribute before "/>" is the element's one attribute; xml: needs no declaration.
            Assert.Equal(1, parser.FindNodeByPath("/root/c").aar.GetCount());
            Assert.Equal(1, parser.FindNodeByPath("/root/e").aar.GetCount());
            Assert.Equal("http://www.w3.org/XML/1998/namespace", ((QualifiedName)parser.qualifiedNameCache["xml:lang"]).k);

            // With HTML comments, a comment closed by "--->" ends there, and the element after it is read.
            parser = new XmlTextParser(new object(), new object());
            parser.SetBuildTree(true);
            parser.ApplyConfigText("HTMLComments=true");
            parser.AppendText("<root><!-- note ---><g/></root>");
            Assert.True(parser.ResolvesPath("/root/g"));
        }
    }
}
