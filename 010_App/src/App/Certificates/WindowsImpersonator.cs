/*
 * Runs the calling thread as another Windows account. Impersonate logs the user on through
 * LogonUser, keeps the token handle and impersonates with it. RevertImpersonation undoes that and
 * closes the handle.
 */
using System;
using System.Security.Principal;
using System.Runtime.InteropServices;
using nsoftware.Sys.Internal.Public;

namespace App.Certificates {
/**
 * Windows Impersonation
 * impersonates user if specified so.
 */
internal sealed class WindowsImpersonator {
    private WindowsImpersonationContext impersonationContext = null;

    [DllImport("kernel32.dll", EntryPoint = "CloseHandle", CharSet = CharSet.Auto)]
    internal static extern bool CloseHandle(IntPtr handle);

    [DllImport("advapi32.dll", EntryPoint = "LogonUser", SetLastError=true)]
    public static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

    private IntPtr tokenHandle = IntPtr.Zero;

	/// <summary>
	/// The finalizer only closes the token of a leaked instance; undoing impersonation must happen
	/// on the impersonating thread.
	/// </summary>
	~WindowsImpersonator () {
		if(tokenHandle != System.IntPtr.Zero)
			CloseHandle(tokenHandle);
		tokenHandle = System.IntPtr.Zero;
	}

    internal void Impersonate(string userName, string password) {

        // Reverting first closes any token from an earlier call, so an instance holds at most one
        // token.
        RevertImpersonation();

        String domain = "";
        // A name like ops\svc is split at the first backslash into domain ops and user svc;
        // without a backslash the domain stays empty.
        int i = userName.IndexOf("\\");
		if(i > -1) {
            domain = userName.Substring(0,i);
            userName = userName.Substring(i + 1);
        }

        LogonUser(userName, domain, password, 3, 0, out tokenHandle);

		if (tokenHandle == System.IntPtr.Zero) {
			throw new CSystemException();
		}

        impersonationContext = WindowsIdentity.Impersonate(tokenHandle);
    }
 
	internal void RevertImpersonation() {
		// Undo runs before the handle is closed, and both fields are reset so a second call does
		// nothing.
		if(impersonationContext != null)
			impersonationContext.Undo();
		impersonationContext = null;
 
		if(tokenHandle != System.IntPtr.Zero)
			CloseHandle(tokenHandle);
		tokenHandle = System.IntPtr.Zero;
	}
}
}
