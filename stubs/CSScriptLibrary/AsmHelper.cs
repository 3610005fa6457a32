// Stand-in for CS-Script's CSScriptLibrary.AsmHelper (the CS-Script library is served by no package
// registry): runs a compiled script assembly in an AppDomain of its own.
using System;
using System.IO;
using System.Reflection;

namespace CSScriptLibrary
{
    /// <summary>
    /// Loads a script assembly file into a new AppDomain; disposing it unloads that domain.
    /// </summary>
    public class AsmHelper : IDisposable
    {
        private readonly string asmFile;
        private readonly bool deleteOnExit;
        private AppDomain domain;
        private readonly RemoteLoader loader;

        /// <summary>
        /// Loads the assembly file into a new domain named domainName (a generated name when null);
        /// with deleteOnExit the file is deleted when the helper is disposed.
        /// </summary>
        public AsmHelper(string asmFile, string domainName, bool deleteOnExit)
        {
            this.asmFile = asmFile;
            this.deleteOnExit = deleteOnExit;
            this.domain = AppDomain.CreateDomain(domainName ?? "AsmHelper-" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
            this.loader = (RemoteLoader)this.domain.CreateInstanceAndUnwrap(typeof(RemoteLoader).Assembly.FullName, typeof(RemoteLoader).FullName);
            this.loader.Load(asmFile);
        }

        /// <summary>
        /// Creates the script's object in the helper's domain and returns it seen through the
        /// interface, aligned by method name and signature.
        /// </summary>
        public T CreateAndAlignToInterface<T>(string typeName) where T : class
        {
            int id = this.loader.Create(typeName);
            RemoteLoader remote = this.loader;
            return Aligner.Align<T>((name, types, args) => remote.Invoke(id, name, types, args));
        }

        public void Dispose()
        {
            if (this.domain == null)
                return;
            AppDomain.Unload(this.domain);
            this.domain = null;
            if (this.deleteOnExit)
                File.Delete(this.asmFile);
        }
    }

    /// <summary>
    /// Lives in the helper's domain: loads the script there, holds the objects it creates and
    /// calls their methods.
    /// </summary>
    internal class RemoteLoader : MarshalByRefObject
    {
        private Assembly assembly;
        private readonly System.Collections.Generic.List<object> objects = new System.Collections.Generic.List<object>();

        public void Load(string asmFile)
        {
            this.assembly = Assembly.LoadFrom(asmFile);
        }

        public int Create(string typeName)
        {
            this.objects.Add(this.assembly.CreateObject(typeName));
            return this.objects.Count - 1;
        }

        public object Invoke(int id, string name, Type[] types, object[] args)
        {
            return Aligner.Invoke(this.objects[id], name, types, args);
        }

        /// <summary>
        /// Lives as long as its domain.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
