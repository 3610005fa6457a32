/*
 * Supplies saved license keys for component types by loading a license table once and caching it
 * in Licenses. When no resource assembly is passed, it uses the application's configured license
 * file if one is set. Otherwise it reads an embedded ".licenses" resource from the entry assembly,
 * or, when there is none, from the first loaded assembly that carries one. LoadLicenseTable
 * deserializes through a binder limited to a few core types and accepts the table only if its
 * stored name matches the expected upper-cased file name. If nothing loads, an empty table is
 * cached, so later lookups return null.
 */
namespace App.Certificates {
using System;
using System.Reflection;
using System.ComponentModel;
using Microsoft.Win32;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.IO;
using System.Net;
using System.Globalization;


/// <exclude/>
internal sealed class EmbeddedLicenseContext : LicenseContext
{
    /// <summary>
    /// Keyed by assembly-qualified type name; null only until the first lookup finishes.
    /// </summary>
    internal Hashtable Licenses;

    public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly)
    {
        // An empty table is cached too, so a failed load is never retried.
        if( Licenses == null ) {
            Uri u = null;

			if(resourceAssembly == null) {
                string licenseUri = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
                // The file IO assertion covers only the ApplicationBase read and is reverted in
                // finally so it does not outlive it.
                FileIOPermission p = new FileIOPermission(PermissionState.Unrestricted);
                p.Assert();
                String applicationBase;
                try {
                    applicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                } finally {
                    CodeAccessPermission.RevertAssert();
                }
                if( licenseUri != null && applicationBase != null ) {
                    u = new Uri(new Uri(applicationBase), licenseUri);
                }
            }
            
            // Embedded resources are searched only when no license file URI was built and no
            // assembly was passed in.
            if(u == null && resourceAssembly == null) {
                resourceAssembly = Assembly.GetEntryAssembly();
                
                if(resourceAssembly == null) {
                    // attempted fallback for ASP.NET
                    Assembly []a = AppDomain.CurrentDomain.GetAssemblies();
                    int i;
                    for(i = 0; i < a.Length; i++) {
                        Assembly ra = a[i];
                    
                        // Dynamic assemblies have no on-disk code base to derive a resource name
                        // from.
                        if(ra is System.Reflection.Emit.AssemblyBuilder) {
                            continue;
                        }

                        string al = String.Empty;
                        try {
                            al = ra.EscapedCodeBase;
                        } catch(SecurityException) {
                            continue;
                        }

                        // The resource name comes from the file name with its extension, e.g.
                        // C:\app\Web.dll gives "Web.dll.licenses".
                        string name = new Uri(al, true).LocalPath;
                        name = (new FileInfo(name)).Name;
                        Stream s = ra.GetManifestResourceStream(name + ".licenses");
                        if(s == null) {
                            s = FindResource(ra, name + ".licenses");
                        }
                        if(s != null) {
                            LoadLicenseTable(s, name.ToUpper(CultureInfo.InvariantCulture), this);
                            // The scan stops at the first assembly with a resource, even if its
                            // stored name does not match and Licenses stays null.
                            break;
                        }
                    }
                }
                else {
                    string name = new Uri(resourceAssembly.EscapedCodeBase, true).LocalPath;
                    name = (new FileInfo(name)).Name;
                    
                    string rn = name + ".licenses";
                    
                    Stream s = resourceAssembly.GetManifestResourceStream(rn);
					// When the exact name fails, the first case-insensitive match is used instead.
					if(s == null) {
						string actualResource = null;
						CompareInfo ci = CultureInfo.InvariantCulture.CompareInfo;
						string[] resources = resourceAssembly.GetManifestResourceNames();
						int i;
						for(i = 0; i < resources.Length; i++) {
							string r = resources[i];
							if(ci.Compare(r, rn, CompareOptions.IgnoreCase) == 0) {
								actualResource = r;
								break;
							}
						}

						if(actualResource != null) {
							s = resourceAssembly.GetManifestResourceStream(actualResource);
						}
					}

                    if(s != null) {
                        LoadLicenseTable(s, name.ToUpper(CultureInfo.InvariantCulture), this);
                    }
                }
            }

            if(u != null && Licenses == null ) {
                // WebClient reads both file and web URIs. The expected name is the last segment up
                // to its final dot, e.g. ".../App.exe.licenses" gives "App.exe" and then
                // "APP.EXE".
                Stream s = GetUriData(u);

                if( s != null ) {
                    string[] segments = u.Segments;
                    string s2 = segments[segments.Length - 1];
                    string assemblyName = s2.Substring(0, s2.LastIndexOf("."));

                    LoadLicenseTable(s, assemblyName.ToUpper(System.Globalization.CultureInfo.InvariantCulture), this);
                }
            }

			if(Licenses == null) {
                Licenses = new Hashtable();
            }
        }

        // A Hashtable returns null for a missing key, so unlicensed types get null.
        return (string)Licenses[type.AssemblyQualifiedName];
    }

    /// <summary>
    /// Returns the stream for the first case-insensitive name match; with no match the requested
    /// name is kept, and the lookup normally yields null.
    /// </summary>
    private Stream FindResource(Assembly ra, string s) {
        CompareInfo ci = CultureInfo.InvariantCulture.CompareInfo;
        string[] resources = ra.GetManifestResourceNames();
        int i;
        for(i = 0; i < resources.Length; i++) {
            string r = resources[i];
            if(ci.Compare(r, s, CompareOptions.IgnoreCase) == 0) {
                s = r;
                break;
            }
        }
        return ra.GetManifestResourceStream(s);
    }


    /// <summary>
    /// The table is stored on the context argument, which need not be this instance.
    /// </summary>
    internal void LoadLicenseTable(Stream stream, string assemblyName, EmbeddedLicenseContext context) {
        IFormatter f = new BinaryFormatter();
        f.Binder = new LicenseTableBinder();
        // PermitOnly narrows the stack to the serialization permission while Assert grants it for
        // Deserialize; both are undone in finally.
        new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).PermitOnly();
        SecurityPermission ap = new SecurityPermission(SecurityPermissionFlag.SerializationFormatter);
        object oo;
        try {
            ap.Assert();
            oo = f.Deserialize(stream);
        } finally {
            CodeAccessPermission.RevertAssert();
            SecurityPermission.RevertPermitOnly();
        }

        // The expected layout is an object[] whose element 0 is the upper-cased assembly name and
        // element 1 the Hashtable; any mismatch leaves Licenses unchanged.
        if(oo is object[]) {
            object[] o =  (object[])oo;
            if(o[0] is string) {
                if( ((string)o[0]) == assemblyName ) {
                    context.Licenses = (Hashtable)o[1];
                }
            }
        }
    }

    private sealed class LicenseTableBinder : SerializationBinder {
        public override Type BindToType(string assemblyName, string typeName) {
            Type t = Type.GetType(typeName + ", " + assemblyName, false);
            // Only string, object[], Hashtable and comparer types from the core library bind;
            // anything else throws, and the exception propagates out of LoadLicenseTable.
            if(t == null || t.Assembly != typeof(object).Assembly ||
               !(t == typeof(string) || t == typeof(object[]) || t == typeof(Hashtable) ||
                 typeof(IEqualityComparer).IsAssignableFrom(t) || typeof(IComparer).IsAssignableFrom(t))) {
                throw new SerializationException("Unexpected type in license data: " + typeName);
            }
            return t;
        }
    }

    private static Stream GetUriData(Uri u) {
        Stream result = null;

        // Demand the necessary file IO and web permissions that would be needed for Uris
        PermissionSet permissionSet = new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
        permissionSet.Assert();

        try {
            // Any exception while opening yields null, which the caller treats as no license file.
            result = new WebClient().OpenRead(u.ToString());

        } catch(Exception) {
            // swallow fusion exceptions

        } finally {
            System.Security.CodeAccessPermission.RevertAssert();
        }

        return result;
    }
}
}
