// Stand-in for CS-Script's CSScriptLibrary.CSScript (the CS-Script library is served by no package
// registry): compiles C# source for real with the framework's CSharpCodeProvider.
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.CSharp;

namespace CSScriptLibrary
{
    /// <summary>
    /// Compiles C# scripts into assemblies.
    /// </summary>
    public static class CSScript
    {
        /// <summary>
        /// Compiles a script that is one or more methods (optionally preceded by using directives):
        /// they are wrapped in a public static class and the assembly is loaded.
        /// </summary>
        public static Assembly LoadMethod(string code)
        {
            StringBuilder usings = new StringBuilder();
            StringBuilder body = new StringBuilder();
            bool inUsings = true;
            foreach (string line in code.Split('\n'))
            {
                if (inUsings && (line.Trim().StartsWith("using ") || line.Trim().Length == 0))
                    usings.Append(line).Append('\n');
                else
                {
                    inUsings = false;
                    body.Append(line).Append('\n');
                }
            }
            return LoadCode(usings + "public static class DynamicClass\n{\n" + body + "}\n");
        }

        /// <summary>
        /// Compiles a script holding whole classes and loads the assembly.
        /// </summary>
        public static Assembly LoadCode(string code)
        {
            return Compile(code, null).CompiledAssembly;
        }

        /// <summary>
        /// Compiles a script holding whole classes into an assembly file and returns its path.
        /// </summary>
        public static string CompileCode(string code)
        {
            string file = Path.Combine(Path.GetTempPath(), "csscript-" + Guid.NewGuid().ToString("N") + ".dll");
            return Compile(code, file).PathToAssembly;
        }

        /// <summary>
        /// Compiles into memory (file null) or into the file, as a script host does, against the assemblies
        /// the calling program has loaded from a file and the framework assembly named after each namespace
        /// the script uses (or after its nearest parent namespace), with the framework assemblies that one
        /// references; compiler errors throw with the compiler's messages.
        /// </summary>
        private static CompilerResults Compile(string code, string file)
        {
            CompilerParameters options = new CompilerParameters(new string[] { "System.dll", "System.Core.dll" });
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
                if (!loaded.IsDynamic)
                    Reference(options, loaded.Location);
            foreach (Match use in Regex.Matches(code, @"^\s*using\s+([\w.]+)\s*;", RegexOptions.Multiline))
                for (string name = use.Groups[1].Value; name.Length > 0; name = name.Substring(0, Math.Max(name.LastIndexOf('.'), 0)))
                {
                    string dll = Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), name + ".dll");
                    if (File.Exists(dll))
                    {
                        foreach (AssemblyName used in Assembly.LoadFrom(dll).GetReferencedAssemblies())
                            Reference(options, Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), used.Name + ".dll"));
                        Reference(options, dll);
                        break;
                    }
                }
            options.GenerateInMemory = file == null;
            if (file != null)
                options.OutputAssembly = file;
            CompilerResults results;
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
                results = provider.CompileAssemblyFromSource(options, code);
            if (results.Errors.HasErrors)
            {
                StringBuilder message = new StringBuilder();
                foreach (CompilerError error in results.Errors)
                    if (!error.IsWarning)
                        message.Append(error.ToString()).Append(Environment.NewLine);
                throw new ApplicationException(message.ToString());
            }
            return results;
        }

        /// <summary>
        /// Adds an existing assembly file to the compiler's references once.
        /// </summary>
        private static void Reference(CompilerParameters options, string file)
        {
            if (File.Exists(file) && !options.ReferencedAssemblies.Contains(file))
                options.ReferencedAssemblies.Add(file);
        }
    }
}
