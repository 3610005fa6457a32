// Stand-in for CS-Script's extension methods on compiled scripts (the CS-Script library is served by
// no package registry): finding a static method, creating an object and aligning it to an interface.
using System;
using System.Linq;
using System.Reflection;

namespace CSScriptLibrary
{
    /// <summary>
    /// Calls a script's method with the given arguments and returns its result.
    /// </summary>
    public delegate object MethodDelegate(params object[] paramters);

    public static class Extensions
    {
        /// <summary>
        /// The first public static method the script's own types declare.
        /// </summary>
        public static MethodDelegate GetStaticMethod(this Assembly assembly)
        {
            MethodInfo method = assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
                .First();
            return args => Aligner.Call(method, null, args);
        }

        /// <summary>
        /// Creates an instance of the script's type of that name (with or without its namespace).
        /// </summary>
        public static object CreateObject(this Assembly assembly, string typeName)
        {
            return Activator.CreateInstance(Aligner.FindType(assembly, typeName));
        }

        /// <summary>
        /// Returns the object seen through the interface: each interface call goes to the object's
        /// method of the same name and parameter types, whether or not it declares the interface.
        /// </summary>
        public static T AlignToInterface<T>(this object obj) where T : class
        {
            return Aligner.Align<T>((name, types, args) => Aligner.Invoke(obj, name, types, args));
        }
    }
}
