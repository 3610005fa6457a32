using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ComHost
{
    /// <summary>
    /// Does what the product's main application does with these components: creates one by its ProgId (or, for a
    /// class without one, its full type name), sets its fields and properties, calls its methods late-bound and
    /// prints each result, and prints a field or property named with a trailing '?'. A lone "--" ends one call's
    /// arguments. Usage: ComHost ProgId [name=value ...] [name? ...] [Method arg ... [--]] ...
    /// </summary>
    static class Program
    {
        // The process ends itself once the call is done: Mono 6.8 at times waits at exit for its thread pool.
        static void Main(string[] args)
        {
            Environment.Exit(Run(args));
        }

        static int Run(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: ComHost ProgId [name=value ...] [name? ...] [Method arg ... [--]] ...");
                return 2;
            }
            Type type = FindType(args[0]);
            if (type == null)
            {
                Console.WriteLine("No class with ProgId or name " + args[0]);
                return 1;
            }
            object component = Activator.CreateInstance(type);
            for (int i = 1; i < args.Length; )
            {
                int eq = args[i].IndexOf('=');
                MemberInfo member = eq > 0 ? type.GetMember(args[i].Substring(0, eq)).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo) : null;
                if (member != null)
                {
                    string value = args[i].Substring(eq + 1);
                    if (member is FieldInfo field)
                        field.SetValue(component, Convert(value, field.FieldType));
                    else
                        ((PropertyInfo)member).SetValue(component, Convert(value, ((PropertyInfo)member).PropertyType));
                    i++;
                    continue;
                }
                if (args[i].Length > 1 && args[i].EndsWith("?"))
                {
                    member = type.GetMember(args[i].TrimEnd('?')).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
                    if (member == null)
                    {
                        Console.WriteLine("No field or property " + args[i].TrimEnd('?') + " on " + type.FullName);
                        return 1;
                    }
                    Console.WriteLine(member is FieldInfo read ? read.GetValue(component) : ((PropertyInfo)member).GetValue(component));
                    i++;
                    continue;
                }
                // The overload that takes the most of the arguments that follow the method's name, up to a lone "--".
                int end = Array.IndexOf(args, "--", i + 1);
                int left = (end < 0 ? args.Length : end) - i - 1;
                MethodInfo method = type.GetMethods().Where(m => m.Name == args[i] && m.GetParameters().Length <= left)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                if (method == null)
                {
                    Console.WriteLine("No method " + args[i] + " on " + type.FullName);
                    return 1;
                }
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[parameters.Length];
                for (int p = 0; p < parameters.Length; p++)
                    values[p] = Convert(args[i + 1 + p], parameters[p].ParameterType);
                object result = method.Invoke(component, values);
                if (method.ReturnType != typeof(void))
                    Console.WriteLine(result);
                i += 1 + parameters.Length;
                if (i < args.Length && args[i] == "--")
                    i++;
            }
            return 0;
        }

        /// <summary>Loads every assembly beside this program and finds the class by ProgId, else by full name.</summary>
        static Type FindType(string name)
        {
            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            Type byName = null;
            foreach (string file in Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe")))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                foreach (Type t in types)
                {
                    ProgIdAttribute progId = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute));
                    if (progId != null && string.Equals(progId.Value, name, StringComparison.OrdinalIgnoreCase))
                        return t;
                    if (byName == null && t.FullName == name)
                        byName = t;
                }
            }
            return byName;
        }

        static object Convert(string value, Type type)
        {
            if (type.IsByRef)
                type = type.GetElementType();
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
