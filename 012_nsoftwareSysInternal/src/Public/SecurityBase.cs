/*
 * Declares SSPI status, flag, buffer and attribute constants, and imports each SSPI function three
 * times: from the libraries used on Windows NT, on Windows 9x and on Windows CE. One wrapper per
 * function reads Environment.OSVersion.Platform on every call and forwards its arguments unchanged
 * to the matching import, returning the native status as an int. WinCE and Win32Windows get their
 * own imports, while Win32NT and any other platform value use the NT import. Nothing here owns
 * handles or buffers; callers such as SspiContext pin memory, hold the handles and free what the
 * calls return.
 */
namespace nsoftware.Sys.Internal.Public {
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// The imports are private, so outside code reaches native SSPI only through the wrappers and
  /// their platform switch.
  /// </summary>
  public class SecurityBase : CInteropBase {
    /* Error codes */
    public const uint SEC_E_OK                    = 0x00000000;
    public const uint SEC_E_INTERNAL_ERROR        = 0x0000054F;
    /// <summary>
    /// As an int this status is negative, so the errNum &lt; 0 check in SspiContext.signData treats
    /// it as a failure. Comparing a wrapper's int result with it needs a cast, as in (uint)status
    /// == SEC_E_INCOMPLETE_MESSAGE.
    /// </summary>
    public const uint SEC_E_INCOMPLETE_MESSAGE    = 0x80090318;
    public const uint SEC_E_CONTEXT_EXPIRED       = 0x80090317;
    /// <summary>
    /// SSPI reports this when the target name given to the client does not match the principal the
    /// server runs as.
    /// </summary>
    public const uint SEC_E_WRONG_PRINCIPAL       = 0x80090322;
    public const uint SEC_E_INCOMPLETE_CREDENTIALS= 0x80090320;
    
    /* Credential use flags */
    public const int SECPKG_CRED_INBOUND    = 0x00000001;
    /// <summary>
    /// These are the usage argument of AcquireCredentialsHandle: inbound credentials accept
    /// contexts and outbound credentials initiate them.
    /// </summary>
    public const int SECPKG_CRED_OUTBOUND   = 0x00000002;
    /// <summary>
    /// 1 | 2 gives 3, a credential that can both accept and initiate contexts.
    /// </summary>
    public const int SECPKG_CRED_BOTH = (SECPKG_CRED_INBOUND | SECPKG_CRED_OUTBOUND);

    /* Buffer typesFlags */
    public const int SECBUFFER_VERSION       =  0;
    public const int SECBUFFER_EMPTY	       =  0;
    /// <summary>
    /// signData labels the bytes to sign with SECBUFFER_DATA and the buffer that receives the
    /// signature with SECBUFFER_TOKEN; context negotiation also carries its tokens in
    /// SECBUFFER_TOKEN buffers.
    /// </summary>
    public const int SECBUFFER_DATA	         =  1;
    public const int SECBUFFER_TOKEN	       =  2;
    /// <summary>
    /// SSPI marks input bytes it did not consume with this type, and the caller then feeds them
    /// into the next call instead of dropping them.
    /// </summary>
    public const int SECBUFFER_EXTRA	       =  5;

    /// <summary>
    /// The header, trailer, padding and stream types describe the buffer layout that EncryptMessage
    /// and DecryptMessage use on stream-oriented contexts.
    /// </summary>
    public const int SECBUFFER_STREAM_TRAILER =  6;
    public const int SECBUFFER_STREAM_HEADER  =  7;
    public const int SECBUFFER_PADDING        =  9;
    public const int SECBUFFER_STREAM         = 10;

    /// <summary>
    /// Passed as the endianness argument of InitializeSecurityContext and AcceptSecurityContext.
    /// </summary>
    public const int SECURITY_NATIVE_DREP     = 0x00000010;

    /* Status flags */
    public const uint SEC_I_CONTINUE_NEEDED       = 0x00090312;
    public const uint SEC_I_INCOMPLETE_CREDENTIALS= 0x00090320;
    public const uint SEC_I_CONTEXT_EXPIRED       = 0x00090317;
    public const uint SEC_I_RENEGOTIATE           = 0x00090321;

    /* Attribute flags */
    public const int SECPKG_ATTR_SIZES = 0;
    public const int SECPKG_ATTR_NAMES = 1;
    public const int SECPKG_ATTR_LIFESPAN = 2;
    public const int SECPKG_ATTR_STREAM_SIZES = 4;
    public const int SECPKG_ATTR_KEY_INFO = 5;
    public const int SECPKG_ATTR_AUTHORITY = 6;
    public const int SECPKG_ATTR_PROTO_INFO = 7;
    public const int SECPKG_ATTR_NATIVE_NAMES = 13;

    /// <summary>
    /// Library names for the imports below: security.dll serves NT, schannel.dll serves 9x, and
    /// secur32.dll serves CE.
    /// </summary>
    internal const string CRYPT32_DLL      = "crypt32.dll";
    internal const string SCHANNEL_DLL     = "schannel.dll";
    internal const string SECURITY_DLL     = "security.dll";
    internal const string ADVAPI32_DLL     = "advapi32.dll";
    // CE
    internal const string CE_SECUR32_DLL   = "secur32.dll";
    /// <summary>
    /// On CE, CloseHandle comes from coredll.dll, while NT and 9x take it from kernel32.dll.
    /// </summary>
    internal const string CE_COREDLL       = "coredll.dll";

    //
    // Imports for accessing native SSPI
    //
    // CE
    [DllImport(CE_SECUR32_DLL, EntryPoint="AcceptSecurityContext")]
    unsafe extern private static int AcceptSecurityContextCE( SecHandle credentialHandle,           SecHandle context,       SecBufferDesc* inputBuffer,  
                                                    uint dwSSPIFlags,                         uint endianness,         SecHandle newContext,
                                                    SecBufferDesc* outputBuffer,              ref uint attributes,     ref ulong timestamp);

    // 9x
    [DllImport(SCHANNEL_DLL, EntryPoint="AcceptSecurityContext")]
    unsafe extern private static int AcceptSecurityContext9X( SecHandle credentialHandle,           SecHandle context,       SecBufferDesc* inputBuffer,  
                                                    uint dwSSPIFlags,                         uint endianness,         SecHandle newContext,
                                                    SecBufferDesc* outputBuffer,              ref uint attributes,     ref ulong timestamp);

    // NT
    [DllImport(SECURITY_DLL, EntryPoint="AcceptSecurityContext")]
    unsafe extern private static int AcceptSecurityContextNT( SecHandle credentialHandle,           SecHandle context,       SecBufferDesc* inputBuffer,  
                                                    uint dwSSPIFlags,                         uint endianness,         SecHandle newContext,
                                                    SecBufferDesc* outputBuffer,              ref uint attributes,     ref ulong timestamp);
    
    // CE
    [DllImport(CE_SECUR32_DLL, CharSet=CharSet.Unicode, EntryPoint="AcquireCredentialsHandle")]
    unsafe extern private static int AcquireCredentialsHandleCE( [MarshalAs(UnmanagedType.LPTStr)] string principal,
                                                       [MarshalAs(UnmanagedType.LPTStr)] string moduleName, 
                                                       int usage, void* logonID, 
                                                       void* authdata, uint keyCallback, uint keyArgument,
                                                       SecHandle handle, void* timestamp);

    // 9x
    [DllImport(SCHANNEL_DLL, CharSet=CharSet.Auto, EntryPoint="AcquireCredentialsHandle")]
    unsafe extern private static int AcquireCredentialsHandle9X( [MarshalAs(UnmanagedType.LPTStr)] string principal,
                                                        [MarshalAs(UnmanagedType.LPTStr)] string moduleName, 
                                                        int usage, void* logonID, 
                                                        void* authdata, uint keyCallback, uint keyArgument,
                                                        SecHandle handle, void* timestamp);
    // NT                                                                                                     
    [DllImport( SECURITY_DLL, CharSet=CharSet.Auto, EntryPoint="AcquireCredentialsHandle")]
    unsafe extern private static int AcquireCredentialsHandleNT( [MarshalAs(UnmanagedType.LPTStr)] string principal,
                                                        [MarshalAs(UnmanagedType.LPTStr)] string moduleName, 
                                                        int usage, void* logonID, 
                                                        void* authdata, uint keyCallback, uint keyArgument,
                                                        SecHandle handle, void* timestamp);

    // CE
    [DllImport(CE_SECUR32_DLL, EntryPoint="FreeCredentialsHandle")]
    extern private static int FreeCredentialsHandleCE( SecHandle handle);

    // 9x
    [DllImport(SCHANNEL_DLL, EntryPoint="FreeCredentialsHandle")]
    extern private static int FreeCredentialsHandle9X( SecHandle handle);

    // NT
    [DllImport(SECURITY_DLL, EntryPoint="FreeCredentialsHandle")]
    extern private static int FreeCredentialsHandleNT( SecHandle handle);

    // NT
    [DllImport(SECURITY_DLL, EntryPoint="FreeContextBuffer")]
    unsafe extern private static int FreeContextBufferNT( void* contextBuffer);

    // CE
    [DllImport(CE_SECUR32_DLL, EntryPoint="FreeContextBuffer")]
    unsafe extern private static int FreeContextBufferCE( void* contextBuffer);

    // 9x
    [DllImport(SCHANNEL_DLL, EntryPoint="FreeContextBuffer")]
    unsafe extern private static int FreeContextBuffer9X( void* contextBuffer);

    //
    // This function initializes the security context used for communications
    // where the target host is untrusted.
    //
    // CE
    [DllImport(CE_SECUR32_DLL, CharSet=CharSet.Auto, EntryPoint="InitializeSecurityContext")]
    unsafe private extern static int InitializeSecurityContextCE( SecHandle credentialHandle,           SecHandle context,                    string targetName,
                                                        uint requirements,                        uint reservedI,                       uint endianness,
                                                        SecBufferDesc* inputBuffer,               uint reservedII,                      SecHandle newContext,
                                                        SecBufferDesc* outputBuffer,              ref uint attributes,                  ref ulong timestamp);

    // 9x
    [DllImport(SCHANNEL_DLL, CharSet=CharSet.Auto, EntryPoint="InitializeSecurityContext")]
    unsafe private extern static int InitializeSecurityContext9X( SecHandle credentialHandle,           SecHandle context,                    string targetName,
                                                        uint requirements,                        uint reservedI,                       uint endianness,
                                                        SecBufferDesc* inputBuffer,               uint reservedII,                      SecHandle newContext,
                                                        SecBufferDesc* outputBuffer,              ref uint attributes,                  ref ulong timestamp);

    // NT
    [DllImport(SECURITY_DLL, CharSet=CharSet.Auto, EntryPoint="InitializeSecurityContext")]
    unsafe private extern static int InitializeSecurityContextNT( SecHandle credentialHandle,           SecHandle context,                    string targetName,
                                                        uint requirements,                        uint reservedI,                       uint endianness,
                                                        SecBufferDesc* inputBuffer,               uint reservedII,                      SecHandle newContext,
                                                        SecBufferDesc* outputBuffer,              ref uint attributes,                  ref ulong timestamp);
    
    // NT
    [DllImport(SECURITY_DLL, EntryPoint="QueryContextAttributes")]
    unsafe extern private static int QueryContextAttributesNT( SecHandle ContextHandle,     uint ulAttribute,           void *name);

    // CE
    [DllImport(CE_SECUR32_DLL, EntryPoint="QueryContextAttributes")]
    unsafe extern private static int QueryContextAttributesCE( SecHandle ContextHandle,     uint ulAttribute,           void *name);

    // 9x
    [DllImport(SCHANNEL_DLL, EntryPoint="QueryContextAttributes")]
    unsafe extern private static int QueryContextAttributes9X( SecHandle ContextHandle,     uint ulAttribute,           void *name);


    // NT
    [DllImport(SECURITY_DLL, EntryPoint="MakeSignature")]
    unsafe extern private static int MakeSignatureNT(SecHandle ContextHandle,     uint fQOP,           SecBufferDesc *pBufferDesc, uint ulMessageSeqNum);
    // CE
    [DllImport(CE_SECUR32_DLL, EntryPoint="MakeSignature")]
    unsafe extern private static int MakeSignatureCE(SecHandle ContextHandle,     uint fQOP,           SecBufferDesc *pBufferDesc, uint ulMessageSeqNum);
    // 9x
    [DllImport(SCHANNEL_DLL, EntryPoint="MakeSignature")]
    unsafe extern private static int MakeSignature9X(SecHandle ContextHandle,     uint fQOP,           SecBufferDesc *pBufferDesc, uint ulMessageSeqNum);


    // NT
    [DllImport(SECURITY_DLL, EntryPoint="VerifySignature")]
    unsafe extern private static int VerifySignatureNT(SecHandle ContextHandle,     SecBufferDesc *pBufferDesc, uint ulMessageSeqNum, ref uint fQOP);
    // CE
    [DllImport(CE_SECUR32_DLL, EntryPoint="VerifySignature")]
    unsafe extern private static int VerifySignatureCE(SecHandle ContextHandle,     SecBufferDesc *pBufferDesc, uint ulMessageSeqNum, ref uint fQOP);
    // 9x
    [DllImport(SCHANNEL_DLL, EntryPoint="VerifySignature")]
    unsafe extern private static int VerifySignature9X(SecHandle ContextHandle,     SecBufferDesc *pBufferDesc, uint ulMessageSeqNum, ref uint fQOP);


    // NT
    [DllImport(SECURITY_DLL, EntryPoint="EncryptMessage")]
    unsafe extern private static int EncryptMessageNT(SecHandle ContextHandle,     uint fQOP,           SecBufferDesc *pBufferDesc, uint ulMessageSeqNum);
    // CE
    [DllImport(CE_SECUR32_DLL, EntryPoint="EncryptMessage")]
    unsafe extern private static int EncryptMessageCE(SecHandle ContextHandle,     uint fQOP,           SecBufferDesc *pBufferDesc, uint ulMessageSeqNum);
    // 9x
    [DllImport(SCHANNEL_DLL, EntryPoint="EncryptMessage")]
    unsafe extern private static int EncryptMessage9X(SecHandle ContextHandle,     uint fQOP,           SecBufferDesc *pBufferDesc, uint ulMessageSeqNum);


    // NT
    [DllImport(SECURITY_DLL, EntryPoint="DecryptMessage")]
    unsafe extern private static int DecryptMessageNT(SecHandle ContextHandle,     SecBufferDesc *pBufferDesc, uint ulMessageSeqNum, ref uint fQOP);

    // CE
    [DllImport(CE_SECUR32_DLL, EntryPoint="DecryptMessage")]
    unsafe extern private static int DecryptMessageCE(SecHandle ContextHandle,     SecBufferDesc *pBufferDesc, uint ulMessageSeqNum, ref uint fQOP);
    // 9x
    [DllImport(SCHANNEL_DLL, EntryPoint="DecryptMessage")]
    unsafe extern private static int DecryptMessage9X(SecHandle ContextHandle,     SecBufferDesc *pBufferDesc, uint ulMessageSeqNum, ref uint fQOP);


    // NT
    [DllImport(SECURITY_DLL, EntryPoint="DeleteSecurityContext")]
    extern private static int DeleteSecurityContextNT(SecHandle ContextHandle);

    // CE
    [DllImport(CE_SECUR32_DLL, EntryPoint="DeleteSecurityContext")]
    extern private static int DeleteSecurityContextCE(SecHandle ContextHandle);

    // 9x
    [DllImport(SCHANNEL_DLL, EntryPoint="DeleteSecurityContext")]
    extern private static int DeleteSecurityContext9X(SecHandle ContextHandle);

    /// <summary>
    /// The server-side step of context negotiation. As with every wrapper that takes pointers, the
    /// caller must keep the descriptors and the buffers they point to pinned until the call
    /// returns.
    /// </summary>
    unsafe internal static int AcceptSecurityContext(SecHandle credentialHandle,       SecHandle context,       SecBufferDesc * inputBuffer,  
                                                     uint dwSSPIFlags,                 uint endianness,         SecHandle newContext,
                                                     SecBufferDesc * outputBuffer,     ref uint attributes,     ref ulong timestamp)
    {
      // Read on every call rather than stored. For example, Win32NT selects security.dll, and a
      // value with no case of its own, such as Unix, also takes the NT import, whose library is
      // loaded only when the import is first called.
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return AcceptSecurityContextCE(credentialHandle, context,  inputBuffer, dwSSPIFlags, endianness, newContext, outputBuffer, ref attributes, ref timestamp);

        case PlatformID.Win32Windows:
          return AcceptSecurityContext9X(credentialHandle, context,  inputBuffer, dwSSPIFlags, endianness, newContext, outputBuffer, ref attributes, ref timestamp);
          
        case PlatformID.Win32NT:
          return AcceptSecurityContextNT(credentialHandle, context,  inputBuffer, dwSSPIFlags, endianness, newContext, outputBuffer, ref attributes, ref timestamp);

        // The default branch gives an unlisted platform value a result instead of leaving the
        // switch without a return.
        default:
          return AcceptSecurityContextNT(credentialHandle, context,  inputBuffer, dwSSPIFlags, endianness, newContext, outputBuffer, ref attributes, ref timestamp);
      }
    }

    /* Functions */

    unsafe internal static int AcquireCredentialsHandle(string principal,    string moduleName, int usage, void* logonID, void* authdata, uint keyCallback, uint keyArgument, SecHandle handle, void* timestamp)
    {
      // The CE import always marshals strings as Unicode. The 9x and NT imports use CharSet.Auto,
      // which marshals the LPTStr principal and module name as ANSI on 9x and as Unicode on NT,
      // and binds to the matching A or W export.
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return AcquireCredentialsHandleCE(principal, moduleName, usage, logonID, authdata, keyCallback, keyArgument, handle, timestamp);

        case PlatformID.Win32Windows:
          return AcquireCredentialsHandle9X(principal, moduleName, usage, logonID, authdata, keyCallback, keyArgument, handle, timestamp);
          
        case PlatformID.Win32NT:
          return AcquireCredentialsHandleNT(principal, moduleName, usage, logonID, authdata, keyCallback, keyArgument, handle, timestamp);

        default:
          return AcquireCredentialsHandleNT(principal, moduleName, usage, logonID, authdata, keyCallback, keyArgument, handle, timestamp);
      }
    }

    /// <summary>
    /// Public, unlike the other wrappers; KerberosTicket.Dispose releases a cached credential
    /// through it.
    /// </summary>
    public static int FreeCredentialsHandle(SecHandle handle)
    {
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return FreeCredentialsHandleCE(handle);

        case PlatformID.Win32Windows:
          return FreeCredentialsHandle9X(handle);
          
        case PlatformID.Win32NT:
          return FreeCredentialsHandleNT(handle);

        default:
          return FreeCredentialsHandleNT(handle);
      }
    }
    /// <summary>
    /// Releases memory that an SSPI call allocated, such as the two name pointers getUserName
    /// receives; the same switch that chose the allocating library chooses the library that frees
    /// it.
    /// </summary>
    unsafe internal static int FreeContextBuffer(void* contextBuffer ) 
    {
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return FreeContextBufferCE(contextBuffer);

        case PlatformID.Win32Windows:
          return FreeContextBuffer9X(contextBuffer);
          
        case PlatformID.Win32NT:
          return FreeContextBufferNT(contextBuffer);

        default:
          return FreeContextBufferNT(contextBuffer);
      }
    }
    /// <summary>
    /// The client-side step of context negotiation. reservedI and reservedII are forwarded
    /// unchanged, and SSPI expects both to be zero. targetName has no MarshalAs, so under
    /// CharSet.Auto it follows the platform's ANSI or Unicode choice, as the principal name does.
    /// </summary>
    unsafe internal static int InitializeSecurityContext(SecHandle  credentialHandle,           SecHandle context,                    string targetName,
                                               uint requirements,                        uint reservedI,                       uint endianness,
                                               SecBufferDesc* inputBuffer,               uint reservedII,                      SecHandle newContext,
                                               SecBufferDesc* outputBuffer,              ref uint attributes,                  ref ulong timestamp)
    {
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return InitializeSecurityContextCE(credentialHandle, context, targetName, requirements, reservedI, endianness, inputBuffer, reservedII, newContext, outputBuffer, ref attributes, ref timestamp);

        case PlatformID.Win32Windows:
          return InitializeSecurityContext9X(credentialHandle, context, targetName, requirements, reservedI, endianness, inputBuffer, reservedII, newContext, outputBuffer, ref attributes, ref timestamp);
          
        case PlatformID.Win32NT:
          return InitializeSecurityContextNT(credentialHandle, context, targetName, requirements, reservedI, endianness, inputBuffer, reservedII, newContext, outputBuffer, ref attributes, ref timestamp);

        default:
          return InitializeSecurityContextNT(credentialHandle, context, targetName, requirements, reservedI, endianness, inputBuffer, reservedII, newContext, outputBuffer, ref attributes, ref timestamp);
      }
    }

    /// <summary>
    /// name must point to a structure that matches ulAttribute; SspiContext passes a pinned
    /// SecNameBuffers through its private overload.
    /// </summary>
    unsafe internal static int QueryContextAttributes(SecHandle contextHandle,           uint ulAttribute,           void *name)
    {
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return QueryContextAttributesCE(contextHandle, ulAttribute, name);

        case PlatformID.Win32Windows:
          return QueryContextAttributes9X(contextHandle, ulAttribute, name);

        case PlatformID.Win32NT:
          return QueryContextAttributesNT(contextHandle, ulAttribute, name);

        default:
          return QueryContextAttributesNT(contextHandle, ulAttribute, name);
      }
    }

    /// <summary>
    /// signData calls this with quality of protection 0 and a two-buffer descriptor; the token
    /// buffer's cbBuffer comes back holding the signature length.
    /// </summary>
    unsafe internal static int MakeSignature(SecHandle contextHandle,           uint fQOP,           SecBufferDesc* buffer, uint ulSeqNum)
    {
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return MakeSignatureCE(contextHandle, fQOP, buffer, ulSeqNum);

        case PlatformID.Win32Windows:
          return MakeSignature9X(contextHandle, fQOP, buffer, ulSeqNum);

        case PlatformID.Win32NT:
          return MakeSignatureNT(contextHandle, fQOP, buffer, ulSeqNum);

        default:
          return MakeSignatureNT(contextHandle, fQOP, buffer, ulSeqNum);
      }
    }

    /// <summary>
    /// fQOP is written back through ref, and the sequence number must equal the one given to
    /// MakeSignature for the same message, or verification fails.
    /// </summary>
    unsafe internal static int VerifySignature(SecHandle contextHandle,           SecBufferDesc* buffer, uint ulSeqNum, ref uint fQOP)
    {
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return VerifySignatureCE(contextHandle, buffer, ulSeqNum, ref fQOP);

        case PlatformID.Win32Windows:
          return VerifySignature9X(contextHandle, buffer, ulSeqNum, ref fQOP);

        case PlatformID.Win32NT:
          return VerifySignatureNT(contextHandle, buffer, ulSeqNum, ref fQOP);

        default:
          return VerifySignatureNT(contextHandle, buffer, ulSeqNum, ref fQOP);
      }
    }

    /// <summary>
    /// Transforms the data buffers of the descriptor in place, so the caller reads the results from
    /// the same pinned memory it supplied.
    /// </summary>
    unsafe internal static int EncryptMessage(SecHandle contextHandle,           uint fQOP,           SecBufferDesc * buffer, uint ulSeqNum)
    {
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return EncryptMessageCE(contextHandle, fQOP, buffer, ulSeqNum);

        case PlatformID.Win32Windows:
          return EncryptMessage9X(contextHandle, fQOP, buffer, ulSeqNum);

        case PlatformID.Win32NT:
          return EncryptMessageNT(contextHandle, fQOP, buffer, ulSeqNum);

        default:
          return EncryptMessageNT(contextHandle, fQOP, buffer, ulSeqNum);
      }
    }

    /// <summary>
    /// Decrypts in place and reports the protection used through fQOP; buffer types such as
    /// SECBUFFER_EXTRA in the descriptor tell the caller what input was left unprocessed.
    /// </summary>
    unsafe internal static int DecryptMessage(SecHandle contextHandle,           SecBufferDesc * buffer, uint ulSeqNum, ref uint fQOP)
    {
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return DecryptMessageCE(contextHandle, buffer, ulSeqNum, ref fQOP);

        case PlatformID.Win32Windows:
          return DecryptMessage9X(contextHandle, buffer, ulSeqNum, ref fQOP);

        case PlatformID.Win32NT:
          return DecryptMessageNT(contextHandle, buffer, ulSeqNum, ref fQOP);

        default:
          return DecryptMessageNT(contextHandle, buffer, ulSeqNum, ref fQOP);
      }
    }

    /// <summary>
    /// SspiContext.Dispose calls this for a context that borrowed a cached credential, so that only
    /// the context is deleted and the credential stays with its ticket.
    /// </summary>
    unsafe internal static int DeleteSecurityContext(SecHandle contextHandle )
    {
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return DeleteSecurityContextCE(contextHandle);

        case PlatformID.Win32Windows:
          return DeleteSecurityContext9X(contextHandle);

        case PlatformID.Win32NT:
          return DeleteSecurityContextNT(contextHandle);

        default:
          return DeleteSecurityContextNT(contextHandle);
      }
    }

    // NT
    [DllImport(SECURITY_DLL, EntryPoint="QuerySecurityContextToken")]
    extern private static int QuerySecurityContextTokenNT(SecHandle ContextHandle, out IntPtr token);
    // CE
    [DllImport(CE_SECUR32_DLL, EntryPoint="QuerySecurityContextToken")]
    extern private static int QuerySecurityContextTokenCE(SecHandle ContextHandle, out IntPtr token);
    // 9x
    [DllImport(SCHANNEL_DLL, EntryPoint="QuerySecurityContextToken")]
    extern private static int QuerySecurityContextToken9X(SecHandle ContextHandle, out IntPtr token);

    // NT and 9x
    [DllImport("kernel32.dll", EntryPoint="CloseHandle")]
    extern private static bool CloseHandleNT(IntPtr handle);
    // CE
    [DllImport(CE_COREDLL, EntryPoint="CloseHandle")]
    extern private static bool CloseHandleCE(IntPtr handle);

    /// <summary>
    /// Gets the access token of the client a server context has authenticated. The caller owns the
    /// token and closes it with CloseHandle.
    /// </summary>
    internal static int QuerySecurityContextToken(SecHandle contextHandle, out IntPtr token)
    {
      // Forwards the out token from whichever import runs; read the token only when the returned
      // status is SEC_E_OK.
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return QuerySecurityContextTokenCE(contextHandle, out token);

        case PlatformID.Win32Windows:
          return QuerySecurityContextToken9X(contextHandle, out token);

        case PlatformID.Win32NT:
          return QuerySecurityContextTokenNT(contextHandle, out token);

        default:
          return QuerySecurityContextTokenNT(contextHandle, out token);
      }
    }

    /// <summary>
    /// Closes a kernel handle, such as the token from QuerySecurityContextToken.
    /// </summary>
    internal static bool CloseHandle(IntPtr handle)
    {
      // Only CE needs its own import; Win32Windows, Win32NT and every other value use
      // kernel32.dll, which both 9x and NT provide.
      switch (Environment.OSVersion.Platform) {
        case PlatformID.WinCE:
          return CloseHandleCE(handle);

        default:
          return CloseHandleNT(handle);
      }
    }
  }
}
