using System;
using CsharpCode;
using Xunit;

namespace Tests
{
    public class ProcessorTests
    {
        // Uses assemblies that neither the script host's defaults nor this program have loaded.
        private const string UpperClass = "using System.Data;\nusing System.Xml.Linq;\n" +
            "public class Script\n{\n    public string Process(string text)\n    {\n" +
            "        return new XElement(new DataTable(\"r\").TableName, text.ToUpper()).Value;\n    }\n}\n";

        [Fact]
        public void ClasslessScriptRunsItsStaticMethod()
        {
            string code = "public static string Shout(string text)\n{\n    return text.ToUpper();\n}\n";
            var p = new Processor { classless = true, code_to_execute = code };
            Assert.Equal("", p.execute());
            Assert.Equal(code.ToUpper(), p.returncode);
            Assert.False(p.haserrors);
        }

        [Fact]
        public void ScriptClassIsAlignedToTextProcessor()
        {
            var p = new Processor { code_to_execute = UpperClass };
            p.execute();
            Assert.Equal(UpperClass.ToUpper(), p.returncode);
            Assert.False(p.haserrors);
        }

        [Fact]
        public void RemoteScriptRunsInAnotherDomain()
        {
            string code = "public class Script\n{\n    public string Process(string text)\n    {\n" +
                "        return System.AppDomain.CurrentDomain.FriendlyName + \"|\" + text.Length;\n    }\n}\n";
            var p = new Processor { remote = true, code_to_execute = code };
            p.execute();
            Assert.False(p.haserrors, p.lasterror);
            string[] parts = p.returncode.Split('|');
            Assert.NotEqual(AppDomain.CurrentDomain.FriendlyName, parts[0]);
            Assert.Equal(code.Length.ToString(), parts[1]);
        }

        [Fact]
        public void ScriptThatDoesNotCompileReportsTheCompilerError()
        {
            var p = new Processor { code_to_execute = "public class Script { public string Process(string text) { return undefinedName; } }" };
            p.execute();
            Assert.True(p.haserrors);
            Assert.Equal("<Error>", p.returncode);
            Assert.Contains("undefinedName", p.lasterror);

            p.code_to_execute = UpperClass;
            p.execute();
            Assert.False(p.haserrors);
            Assert.Equal("", p.lasterror);
        }
    }
}
