// Stand-in for CS-Script's duck typing (the CS-Script library is served by no package registry): a
// transparent proxy of the interface that forwards each call by method name and signature.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace CSScriptLibrary
{
    /// <summary>
    /// Forwards the calls made on an interface to a method chosen by name and parameter types.
    /// </summary>
    internal class Aligner : RealProxy
    {
        private readonly Func<string, Type[], object[], object> invoke;

        private Aligner(Type interfaceType, Func<string, Type[], object[], object> invoke)
            : base(interfaceType)
        {
            this.invoke = invoke;
        }

        public static T Align<T>(Func<string, Type[], object[], object> invoke) where T : class
        {
            return (T)new Aligner(typeof(T), invoke).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            Type[] types = call.MethodBase.GetParameters().Select(p => p.ParameterType).ToArray();
            try
            {
                object result = this.invoke(call.MethodName, types, call.Args);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            catch (Exception e)
            {
                return new ReturnMessage(e, call);
            }
        }

        /// <summary>
        /// Calls the object's public instance method of that name and parameter types.
        /// </summary>
        public static object Invoke(object target, string name, Type[] types, object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, null, types, null);
            if (method == null)
                throw new MissingMethodException(target.GetType().FullName, name);
            return Call(method, target, args);
        }

        /// <summary>
        /// Calls the method, throwing the method's own exception rather than the reflection wrapper.
        /// </summary>
        public static object Call(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static Type FindType(Assembly assembly, string typeName)
        {
            Type type = assembly.GetTypes().FirstOrDefault(t => t.FullName == typeName || t.Name == typeName);
            if (type == null)
                throw new TypeLoadException("Type " + typeName + " is not in the script.");
            return type;
        }
    }
}
