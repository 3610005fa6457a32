/*
 * Runs Kerberos authentication through SSPI. SspiContext holds a credential handle, a context
 * handle and the stored user, domain, password and service, and uses them to authenticate, sign
 * data, read the authenticated user name and find a domain controller. When the static caching
 * switch is on, credential handles are wrapped in KerberosTicket objects and kept in one
 * process-wide TicketCache keyed by user, domain and service, so later contexts with the same key
 * reuse a credential instead of acquiring a new one. Tickets count the contexts using them and
 * lapse after a set number of seconds, and TicketCache.clear drops and frees the unused or lapsed
 * ones. Call setAuthentication before setService or authenticate, because the cache key is built
 * from the stored user and domain.
 */
namespace nsoftware.Sys.Internal.Private{
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using nsoftware.Sys.Internal.Public;

// SSPI security context management

internal partial class SspiContext : CertificateInterop.NativeNtlm {
    // To manage the initial kerberos tickets and expirations
  static bool kerberosServerTicket = false;
  /// <summary>
  /// Shared by every SspiContext in the process; getTicket and clear lock on this instance, so
  /// lookups from different contexts do not interleave.
  /// </summary>
  static TicketCache ticketCache = new TicketCache();
  /// <summary>
  /// Read only when a KerberosTicket is constructed, so a change affects only tickets created
  /// afterwards; with 3600, a ticket made at time T stops counting as valid one hour after T.
  /// </summary>
  static int secondsKerberosTicketValid = 3600;
  /// <summary>
  /// Off by default; while it is off, setService never consults the cache and setInitialTicket does
  /// nothing.
  /// </summary>
  public static void setKerberosServerTicket(bool ft) { kerberosServerTicket = ft; }
  public static bool getKerberosServerTicket() { return kerberosServerTicket; }
  /// <summary>
  /// Removes tickets that are unused or no longer valid. A ticket still referenced by a live
  /// context stays in the cache only while it is valid.
  /// </summary>
  public static void clearTicketCache() { ticketCache.clear(); }
  public static int getSecondsKerberosTicketValid() { return secondsKerberosTicketValid; }
  public static void setSecondsKerberosTicketValid(int secondsValid) { secondsKerberosTicketValid = secondsValid; }

    // Items used in the SSPI context
    private SecHandle cred = null;    // credential handle
    private SecHandle context = null; // context handle
    private String domain = null;    // optional domain
    private String user = null;  // address / username
    private String password = null;
    private String service = null;
    
    // Security ticket stuff
    KerberosTicket ss = null; // The ticket that this context uses.

    // Management
    public SspiContext() {
        }
        
    /// <summary>
    /// With a cached ticket, only this context's own handle is deleted and the ticket's use count
    /// is lowered, and the shared credential is left for KerberosTicket.Dispose, which
    /// TicketCache.clear calls. Without a ticket, FreeHandles releases both handles.
    /// </summary>
    public override void Dispose() {
      if (ss != null) { // Using a ticket from the cache
        if (context != null) {
          SecurityBase.DeleteSecurityContext(context);
          context = null;
        }
        ss.decr();
        ss = null;
        cred = null; // Need to set this null, so we don't call DeleteSecurityContext on the ticket later on when we call cleanupcredhandle
      } else {
        FreeHandles(ref cred, ref context);
      }

    }
    
    // authentication
    public void setAuthentication(string user, string domain, string password) {
      this.domain = domain;
      this.password = password;
      this.user = user;
    }

    /// <summary>
    /// Acts only when caching is on. If sspiServer is true and this context has no ticket yet, the
    /// current cred is wrapped in a new ticket that counts this context as a user, is marked valid
    /// and is added to the cache. On the client side an existing ticket is marked invalid, so
    /// getTicket stops returning it and clear can free it once it is unused.
    /// </summary>
    public void setInitialTicket(bool sspiServer)
    {
      if (kerberosServerTicket) {
        if (ss == null && sspiServer) {
          ss = new KerberosTicket(user,domain,service,cred);
          ss.incr();
          ss.isKerberos = true;
          ticketCache.addTicket(ss);
        } else {
          if (ss != null && !sspiServer) {
            ss.isKerberos = false;
          }
        }
      }
    }
    /// <summary>
    /// The cache is tried only when no credential is held and caching is on. On a hit this context
    /// is counted as a user of the ticket, borrows the ticket's cred and gets a new context handle
    /// of its own, then returns early so that no new credentials are obtained.
    /// </summary>
    public void setService(string service)
    {
        this.service = service;
        
        // Used the cached credentials if we can
        if (cred == null) { // If we don't have credentials, 
          if (kerberosServerTicket) { // If we're using it, and it's set up to use ticket caching
            ss = ticketCache.getTicket(user,domain,service);
            if (ss != null) { // If we got a ticket, try to use it
              ss.incr();
              cred = ss.getCred();
              context = new SecHandle();
              return;
            }
          }
        }
        
        // Reached on a cache miss, with caching off, or when one of the two handles is still
        // missing; y gets the service, the package name Kerberos and the stored user, domain and
        // password, and receives both handles by reference.
        if (cred == null || context == null)
        {
          y(service, "Kerberos", user, domain, password, false, ref cred, ref context); // Need cred and context!
        }
    }

    /// <summary>
    /// Returns an empty string when there is no context yet or when the query yields no name
    /// pointer. A failed query throws SystemException, and its message shows the status as eight
    /// hex digits.
    /// </summary>
    public unsafe string getUserName()
    {
        if (context == null)
        {
            return "";
        }

        SecNameBuffers ClientName = new SecNameBuffers();
        int err;
        err = QueryContextAttributes(context,SecurityBase.SECPKG_ATTR_NATIVE_NAMES, ref ClientName);
        if (err!=0)
        {
            string message = String.Format("Could not query for authenticated user name ({0:X8}): {1}",err, CertificateInterop.NativeHelpers.FormatErrorMessage(err));
            throw new SystemException(message);
        }
        // The finally block frees both returned buffers even after the name has been copied into a
        // managed string and returned, so nothing from the query outlives the call.
        try
        {
            if (ClientName.y != System.IntPtr.Zero) {
                return Marshal.PtrToStringAnsi(ClientName.y);
            }
        }
        finally
        {
            if (ClientName.y != IntPtr.Zero) SecurityBase.FreeContextBuffer(ClientName.y.ToPointer());
            if (ClientName.g != IntPtr.Zero) SecurityBase.FreeContextBuffer(ClientName.g.ToPointer());
        }

        return "";
    }


    /// <summary>
    /// Makes sure the handles exist by calling setService, then passes one round of token data to y
    /// along with the package name and the current handles, and returns y's result unchanged.
    /// </summary>
    public bool authenticate(string service, bool init, byte[] data, out byte[] outputData)
    {
        outputData = null;

        if (cred == null || context == null) 
        {
          setService(service);
        }

      return y("Kerberos", service, init, data, false, ref cred, ref context, out outputData);
            
    }
    
    public byte[]  signData(byte[] data)
    {
        return signData(data,0 /*sequence number*/);
    }
    
    /// <summary>
    /// Asks first for a domain controller of the given domain. If that fails it asks again with no
    /// domain named, and only a second failure throws. DS_RETURN_DNS_NAME requests the controller's
    /// DNS name.
    /// </summary>
    public string getKerberosServer(string domain)
    {
      IntPtr pinfo = IntPtr.Zero;
      uint status;
      string message;
      DS_DOMAIN_CONTROLLER_INFO info;

      try 
      {
        status = DsGetDcName( null,domain,IntPtr.Zero,null,DS_RETURN_DNS_NAME, out pinfo );
        if (status != 0) { // Try without specifying a domain
          status = DsGetDcName( null,null,IntPtr.Zero,null, DS_RETURN_DNS_NAME, out pinfo );
        }
        if (status != 0)
        {
          message = String.Format("Could not query for the Domain Controller information ({0:X8}): {1}",status, CertificateInterop.NativeHelpers.FormatErrorMessage((int)status));
          throw new SystemException(message);
        }
        info = (DS_DOMAIN_CONTROLLER_INFO)Marshal.PtrToStructure( pinfo, typeof(DS_DOMAIN_CONTROLLER_INFO));
        // PtrToStructure copies the structure and its strings into managed memory before the
        // finally block frees the native buffer, so the returned name stays usable.
        return info.DomainControllerName;
      }
      finally 
      {
        if (pinfo != IntPtr.Zero) 
        {
          NetApiBufferFree(pinfo);
        }
      }

    }
    
    // Private methods
    internal byte[] signData(byte[] data, uint sequenceNumber)
    {
        SecBufferDesc message = new SecBufferDesc();
        SecBuffer[] buffers = new SecBuffer[2];
        byte[] outData = null;
        // Only the capacity offered for the signature; MakeSignature lowers buffers[1].cbBuffer to
        // the number of bytes it wrote.
        byte[] outputData = new byte[16384];

        unsafe
        {
            // Pinning stops the three arrays from moving while their addresses sit in the
            // descriptor that native code reads. The pointers are valid only inside this block,
            // which is why the copy and the return happen here.
            fixed ( SecBuffer *pBuffers = buffers)
            fixed ( byte *pData = data)
            fixed ( byte *pOutputData = outputData)
            {
            buffers[0] = new SecBuffer();
            buffers[0].pvBuffer = pData;
            buffers[0].cbBuffer = data.Length;
            buffers[0].BufferType = SecurityBase.SECBUFFER_DATA; /* Data to be signed */

            buffers[1] = new SecBuffer();
            buffers[1].pvBuffer = pOutputData;
            buffers[1].cbBuffer = outputData.Length;
            buffers[1].BufferType = SecurityBase.SECBUFFER_TOKEN; /* Signature block */

            message.cBuffers = 2;
            message.pBuffers = pBuffers ;
            message.ulVersion = SecurityBase.SECBUFFER_VERSION;

            // SSPI failure codes have the high bit set and so are negative as an int, while
            // success and informational codes pass this test.
            int errNum = SecurityBase.MakeSignature(context,  0, &message,  sequenceNumber);
            if (errNum < 0)
            {
              String message2 = String.Format("Error Signing Data ({0:X8}): {1}", errNum, CertificateInterop.NativeHelpers.GetLastErrorMessage());
              throw new SystemException(message2);
            }

            // Copies only the bytes written; for example, a 16-byte signature gives a 16-byte
            // result rather than 16384 bytes.
            outData = new byte[buffers[1].cbBuffer];
            Array.Copy (outputData, 0, outData, 0, outData.Length);
            return outData;

            }
        }

    }

    private unsafe int QueryContextAttributes(SecHandle context, uint ulAttribute, ref SecNameBuffers name)
    {
      fixed (SecNameBuffers* pname = &name)
      {
        return SecurityBase.QueryContextAttributes(context, ulAttribute, pname);
      }
    }

    //
    // Netapi32 APIs for locating the domain controller
    //
    [DllImport("Netapi32.dll", CharSet=CharSet.Unicode)]
    extern private static uint DsGetDcName(  [MarshalAs(UnmanagedType.LPTStr)] string ComputerName, 
                                      [MarshalAs(UnmanagedType.LPTStr)] string DomainName, 
                                      IntPtr DomainSIDPtr,
                                      [MarshalAs(UnmanagedType.LPTStr)] string AccountName,
                                      uint dwFlags,
                                      out IntPtr pinfo);
    const uint DS_NO_FLAGS = 0;
    const uint DS_RETURN_DNS_NAME = 0x40000000;
    const string KERBEROS_PACKAGE = "Kerberos";

    [DllImport("Netapi32.dll", CharSet=CharSet.Unicode)]
    extern private static int NetApiBufferFree(IntPtr Buffer);
}

//
// KerberosTicket
//
// Kerberos Ticket Wrapper
//
internal class KerberosTicket {
    private String credKey;
    private SecHandle cred;
    /// <summary>
    /// The number of contexts currently using the ticket; every read and write goes through the obj
    /// lock.
    /// </summary>
    private int useCounter;
    private bool kerberos;
    private DateTime expiresAt;
    private object obj = new object();
    
    public KerberosTicket(String user, String domain, String service, SecHandle scred) {
      this.credKey = constructKey(user, domain, service);
      this.cred = scred;
      this.kerberos = false; // Need to authenticate before using it
      this.expiresAt = DateTime.Now.AddSeconds(SspiContext.getSecondsKerberosTicketValid());
    }
    
    public String getKey() { return credKey; }
    public SecHandle getCred() { return cred; }
    public int incr() { 
      lock(obj) {
        return ++useCounter;
      }
    }
    public void decr() { 
      lock(obj) {
        --useCounter;
      }
    }
    public bool inUse() { 
      lock(obj) {
        return useCounter>0;
      }
    }
    public bool isKerberos  { 
      get { 
        lock(obj) {
          // A ticket counts as valid only while it is flagged and before expiresAt. The
          // constructor leaves it unflagged, so isKerberos must be set to true before getTicket
          // will return it.
          return kerberos && expiresAt>DateTime.Now;
        }
      }
      set {
        lock(obj) {
          kerberos = value;
        }
      }
    }
    /// <summary>
    /// The user and domain parts are prefixed with their lengths, so parts that contain '-' cannot
    /// run together. A null part becomes empty, so null and "" produce the same key.
    /// </summary>
    public static String constructKey(String user, String domain, String service) {
      // For user a-b, domain c and service s the key is 3:a-b-1:c-s, while user a with domain b-c
      // gives 1:a-3:b-c-s, so the two stay distinct.
      return String.Format("{0}:{1}-{2}:{3}-{4}", (user ?? "").Length, user, (domain ?? "").Length, domain, service);
    }
    
    /// <summary>
    /// Frees the credential and clears the valid flag so that the ticket is no longer handed out; a
    /// second call does nothing because cred is then null.
    /// </summary>
    public void Dispose() { 
      lock(obj) {
        if (cred != null) {
          SecurityBase.FreeCredentialsHandle(cred);
          cred =  null;
          kerberos = false;
        }
      }
    }
}

/// <summary>
/// Keeps tickets in insertion order. addTicket does not check for an existing key, so tickets with
/// the same key can sit side by side, and getTicket returns the first valid one.
/// </summary>
internal class TicketCache {
  ArrayList cache = new ArrayList();
  public void addTicket(KerberosTicket ab) {
    lock(this) {
      cache.Add(ab);
    }
  }
  public KerberosTicket getTicket(String user, String domain, String service) {
    lock(this) {
      String searchKey = KerberosTicket.constructKey(user,domain,service);
      foreach (KerberosTicket ab in cache) {
        if (searchKey == ab.getKey()) {
          if (ab.isKerberos) {
            return ab;
          }
        }
      }
    }
    return null;
  }
  // Clean up tickets
  public void clear() {
    lock(this) {
        // Walks backwards so that RemoveAt does not shift entries not yet visited; each removed
        // ticket is disposed, which frees its credential handle.
        for (int i=cache.Count-1; i >=0; i--) {
            KerberosTicket ab = (KerberosTicket)cache[i];
            if (!ab.inUse() || !ab.isKerberos) {
                cache.RemoveAt(i);
                ab.Dispose();
            }
        }
    }
  }
}

[EditorBrowsable(EditorBrowsableState.Never)]
// =================================================
// Class RasBase
// Base class for Ras command structures
//
public class RasBase : StructBase
{
	/// <summary>
	/// The second base argument is true only on the Windows 9x platform family.
	/// </summary>
	internal RasBase() : base(true, osPlatform == PlatformID.Win32Windows)

	{
	}
	/// <summary>
	/// Sizes are character counts multiplied by CHAR_WIDTH when the type initializes; for example,
	/// if CHAR_WIDTH were 2, RAS_MaxEntryName would be 512.
	/// </summary>
	protected static  int RAS_MaxDeviceType		= 16 * CHAR_WIDTH;
	protected static  int RAS_MaxPhoneNumber		= 128 *  CHAR_WIDTH;
	protected static  int RAS_MaxIpAddress		= 15 * CHAR_WIDTH;
	protected static  int RAS_MaxIpxAddress		= 21 * CHAR_WIDTH;
	protected static  int RAS_MaxEntryName		= 256 * CHAR_WIDTH;
	protected static  int RAS_MaxDeviceName		= 128 * CHAR_WIDTH;
	protected static  int RAS_MaxCallbackNumber= 128 * CHAR_WIDTH;
	protected static  int RAS_MaxAreaCode			= 10 * CHAR_WIDTH;
	protected static  int RAS_MaxPadType			= 32 * CHAR_WIDTH;
	protected static  int RAS_MaxPath				= 260 * CHAR_WIDTH;
	protected static  int RAS_MaxX25Address		= 200 * CHAR_WIDTH;
	protected static  int RAS_MaxFacilities		= 200 * CHAR_WIDTH;
	protected static  int RAS_MaxUserData			= 200 * CHAR_WIDTH;
	protected static  int RAS_MaxReplyMessage		= 1024 * CHAR_WIDTH;
	protected static  int RAS_MaxDnsSuffix			= 256 * CHAR_WIDTH;
	protected static  int UNLEN					= 256 * CHAR_WIDTH;
	protected static  int PWLEN					= 256 * CHAR_WIDTH;
	protected static  int DNLEN					= 15 * CHAR_WIDTH;
	protected static int TERM						= CHAR_WIDTH;
}
}
