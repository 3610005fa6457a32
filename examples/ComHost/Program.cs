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
    /// prints each result. Usage: ComHost ProgId [name=value ...] [Method arg ...] ...
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: ComHost ProgId [name=value ...] [Method arg ...] ...");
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
                // The overload that takes the most of the arguments that follow the method's name.
                int left = args.Length - i - 1;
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
