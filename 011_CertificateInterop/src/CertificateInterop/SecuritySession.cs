using System;
using nsoftware.Sys.Internal.Public;
using System.Runtime.InteropServices;

namespace CertificateInterop {
	/*
	 * This class manages your Windows security context. One instance of this class corresponds to one
	 * Windows security context.
	 */
	internal sealed partial class SecuritySession : NativeNtlm {
		/// <summary>
		/// The locator allocates the DOMAIN_CONTROLLER_INFO block it hands back, and it must be
		/// released with NetApiBufferFree below, not the managed allocator.
		/// </summary>
		[DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
		private static extern uint DsGetDcName(string computerName, string domainName, IntPtr domainGuid, string siteName, uint flags, out IntPtr domainControllerInfo);
		[DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
		private static extern int NetApiBufferFree(IntPtr buffer);

		/// <summary>
		/// When the credential came from the shared cache, this handle belongs to the cache entry
		/// and Dispose must not free it here.
		/// </summary>
		private SecHandle credentialHandle = null;
		private SecHandle contextHandle = null;

		private string currentPackage = null;

		private string targetServer = null;
		private string userId = null;
		private string userDomain = null;

		/// <summary>
		/// Shared across all sessions in the process, so every lookup and removal goes through the
		/// cache's own lock.
		/// </summary>
		private static CredentialCache credentialCache = new CredentialCache();

		/// <summary>
		/// Lifetime in seconds; one hour by default. It sets the expiry of entries registered from
		/// then on.
		/// </summary>
		private static int cacheLifetime = 3600;

		private CredentialEntry cachedCredential = null;
		private string authProtocol = null;

		public SecuritySession() {
			// Kerberos is the default; IsKerberos compares against this exact, case-sensitive
			// string.
			authProtocol = "Kerberos";
		}

		// AuthenticationProtocol
		public void SetPackageName(string value) {
			authProtocol = value;
		}
		public bool IsKerberos() {
			return authProtocol == "Kerberos";
		}

		public static void SetCachingEnabled(bool value) {
			// This is static, so the setting affects every session in the process, including ones
			// already created.
			cachingEnabled = value;
		}
		public static bool IsCachingEnabled() {
			return cachingEnabled;
		}

		public static void PurgeCredentialCache() {
			// Entries that still hold references but are past expiry are removed too, so a session
			// using one keeps a handle the cache has already freed.
			credentialCache.RemoveExpired();
		}

		public static int GetCacheLifetime() {
			return cacheLifetime;
		}
		public static void SetCacheLifetime(int value) {
			cacheLifetime = value;
		}

		/// <summary>
		/// The two paths own different things. A cached credential is shared, so only the context
		/// is deleted and the reference dropped. Otherwise both handles belong to this session.
		/// </summary>
		public override void Dispose() {
			if (cachedCredential != null) {
				if (contextHandle != null) {
					SecurityBase.DeleteSecurityContext(contextHandle);
					contextHandle = null;
				}

				// This only lowers the count; the handle is freed later by PurgeCredentialCache
				// once nothing holds a reference.
				cachedCredential.ReleaseReference();
				cachedCredential = null;
				// This is cleared without freeing, because the cache entry owns the handle.
				credentialHandle = null;
			} else {
				NativeNtlm.FreeHandles(ref credentialHandle, ref contextHandle);
			}
		}

		public void SetCredentials(string serverName, string domainName, string userID) {
			targetServer = serverName;
			userId = userID;
			userDomain = domainName;
		}

		/// <summary>
		/// The cache lookup runs only when no credential has been acquired yet, so a second call
		/// cannot swap in a different cached handle.
		/// </summary>
		public void Authenticate(string packageName, bool asServer) {
			currentPackage = packageName;

			if (credentialHandle == null && cachingEnabled) {
				cachedCredential = credentialCache.FindCredential(targetServer, userDomain, currentPackage);

				if (cachedCredential != null) {
					// The reference has to be taken before the handle is read, so a concurrent
					// purge sees the entry as in use.
					cachedCredential.AddReference();
					credentialHandle = cachedCredential.GetCredentialHandle();
					// A fresh, empty context handle is enough here; the handshake fills it on the
					// first exchange.
					contextHandle = new SecHandle();
					return;
				}
			}

			// This runs when either handle is missing, so after a cache miss, or when caching is
			// disabled, both are set up together.
			if (credentialHandle == null || contextHandle == null) {
				NativeNtlm.y(packageName, authProtocol, targetServer, userDomain, userId, asServer, ref credentialHandle, ref contextHandle);
			}
		}

		/*
		 * Gets the name of the connected user or server, depending on how this context was used.
		 */
		public string GetUserName() {
			// An empty string, not an exception, is returned before any authentication has
			// happened.
			if (contextHandle == null) {
				return "";
			}

			// Kerberos names come from the native-names attribute, which returns two buffers.
			// Other packages use the single-name attribute.
			if (IsKerberos()) {
				return GetNativeName();
			} else {
				return GetContextName();
			}
		}

		/*
		 * Consumes the security context's access token into caller's execution context. Call this function after authenticating to acquire the security
		 * context of the authenticated party within the calling thread. NOTE: If this function succeeds, you are required to call ReleaseToken (IntPtr) to release the 
		 * handle.
		 */
		public IntPtr GetContextToken() {
			if (contextHandle == null) {
				return IntPtr.Zero;
			}

			IntPtr token = IntPtr.Zero;

			// On success the caller owns the returned token and must pass it to ReleaseToken.
			int securityStatus = SecurityBase.QuerySecurityContextToken(contextHandle, out token);

			if (securityStatus != 0) {
				//If token store operation failed
				string msg = String.Format("Error consuming security token ({0:X8}): {1}", securityStatus, NativeHelpers.GetLastErrorMessage());
				throw new SystemException(msg);
			}

			return token;
		}

		/*
		 * Releases a handle to an access token. Call this function when finished using a access token returned by a prior call to GetContextToken.
		 */
		public void ReleaseToken(IntPtr h) {
			// A zero handle is ignored, so passing the result of an unauthenticated
			// GetContextToken is harmless.
			if (h == IntPtr.Zero) return;
			SecurityBase.CloseHandle(h);
		}

		//Authentication functions

		/*
		 * Prepares this security context for encrypted communication. The token to send next is passed out in the nextSecBuffer
		 * parameter. Returns whether the handshake is complete.
		 */
		public bool ExchangeToken(string serverName, bool asServer, bool isFirstCall, byte[] lastSecBuffer, out byte[] nextSecBuffer) {
			nextSecBuffer = null;

			//If you need to connect but don't have the necessary session information cached then read it in
			if (credentialHandle == null || contextHandle == null) {
				// serverName holds the target principal and isFirstCall the server role (Kerberos.Authenticate
				// passes them so), which is what Authenticate takes; the package comes from authProtocol.
				Authenticate(serverName, isFirstCall);
			}

			bool continueNeeded = this.y(authProtocol, serverName, asServer, lastSecBuffer, isFirstCall, ref credentialHandle, ref contextHandle, out nextSecBuffer);
			if (!continueNeeded) {
				RegisterCredential(isFirstCall);
			}
			return continueNeeded;
		}

		/*
		 * With caching on, a server session that has completed its handshake shares its credential
		 * through the cache under the key its own lookup uses. From then on the entry owns the handle,
		 * so Dispose only drops the reference. A client session that completes on a borrowed entry
		 * marks that entry invalid, so it is not handed out again.
		 */
		private void RegisterCredential(bool asServer) {
			if (!cachingEnabled) {
				return;
			}

			if (cachedCredential == null && asServer) {
				cachedCredential = new CredentialEntry(targetServer, userDomain, currentPackage, credentialHandle);
				cachedCredential.AddReference();
				cachedCredential.SetValid(true);
				credentialCache.AddCredential(cachedCredential);
			} else if (cachedCredential != null && !asServer) {
				cachedCredential.SetValid(false);
			}
		}


		/*
		 * Produces a MAC for the messageBuffer. Prior to calling this function, you must first call ExchangeToken
		 * until it returns true.
		 */
		public byte[] SignData(byte[] messageBuffer) {
			// Offset zero is used as the message sequence number.
			return SignMessage(messageBuffer, 0);
		}

		/*
		 * Validates a message's MAC using this security context. Prior to calling this function, you must first call ExchangeToken
		 * until it returns true.
		 */
		public void VerifyData(byte[] messageBuffer, byte[] messageMac) {
			VerifyMessage(messageBuffer, 0, messageMac);
		}

		/*
		 * Queries the domain controller locator for the given domain name, falling back to the default domain.
		 */
		public string GetDomainControllerName(string domainName) {
			// Asks the locator for a DNS-style controller name rather than a flat NetBIOS one.
			const uint DS_RETURN_DNS_NAME = 0x40000000;

			IntPtr domainInfo = IntPtr.Zero;

			try {
				uint dcStatus = DsGetDcName(null, domainName, IntPtr.Zero, null, DS_RETURN_DNS_NAME, out domainInfo);

				//If locator or network response ended in anything but success
				if (dcStatus != 0) {
					// The retry drops the domain name, so the default domain's controller is
					// returned when the named domain cannot be reached.
					dcStatus = DsGetDcName(null, null, IntPtr.Zero, null, DS_RETURN_DNS_NAME, out domainInfo);

					if (dcStatus != 0) {
						string msg = String.Format("Could not query for the Domain Controller information ({0:X8}): {1}", dcStatus, NativeHelpers.FormatErrorMessage((int)dcStatus));
						throw new SystemException(msg);
					}
				}

				DS_DOMAIN_CONTROLLER_INFO dcInfo = (DS_DOMAIN_CONTROLLER_INFO)Marshal.PtrToStructure(domainInfo, typeof(DS_DOMAIN_CONTROLLER_INFO));

				return dcInfo.DomainControllerName;
			} finally {
				// The finally block frees the buffer from whichever call succeeded, including the
				// case where marshalling throws.
				if (domainInfo != IntPtr.Zero) {
					NetApiBufferFree(domainInfo);
				}
			}
		}

		//Crypto functions

		/*
		 * Produces a MAC for the messageBuffer starting at the packetOffset. Prior to calling this function, you must first call ExchangeToken
		 * until it returns true.
		 */
		internal unsafe byte[] SignMessage(byte[] messageBuffer, uint packetOffset) {
			SecBufferDesc secBufferDesc = new SecBufferDesc();

			SecBuffer[] secDataBuffers = new SecBuffer[2];

			/* Buffer descriptions

				0 - incoming data
				1 - outgoing digest
			 */

			//Even with the expanded security package, this should enough room for any implementation
			byte[] messageMac = new byte[4096 * 4];

			const uint SECBUFFER_DATA = 1;
			const uint SECBUFFER_TOKEN = 2;

			// All three pins must stay in effect through MakeSignature, because the descriptor
			// holds raw pointers into them.
			fixed (SecBuffer* pBuffers = secDataBuffers) {
				fixed (byte* pMessageBuffer = messageBuffer) {
					fixed (byte* pMessageMac = messageMac) {
						secDataBuffers[0] = new SecBuffer();
						secDataBuffers[0].pvBuffer = pMessageBuffer;
						secDataBuffers[0].cbBuffer = messageBuffer.Length;
						secDataBuffers[0].BufferType = SECBUFFER_DATA;

						secDataBuffers[1] = new SecBuffer();
						secDataBuffers[1].pvBuffer = pMessageMac;
						secDataBuffers[1].cbBuffer = messageMac.Length;
						secDataBuffers[1].BufferType = SECBUFFER_TOKEN;

						secBufferDesc.cBuffers = 2;
						secBufferDesc.pBuffers = pBuffers;
						secBufferDesc.ulVersion = 0; //DevGuide; obsolete

						int secStatus = SecurityBase.MakeSignature(contextHandle, 0, &secBufferDesc, packetOffset);

						// Only negative statuses are failures; positive informational codes are
						// treated as success.
						if (secStatus < 0) {
							string msg = String.Format("Error Signing Data ({0:X8}): {1}", secStatus, NativeHelpers.GetLastErrorMessage());
							throw new SystemException(msg);
						}

						// MakeSignature rewrites cbBuffer with the actual signature length, for
						// example 16 for a typical NTLM signature.
						byte[] outMac = new byte[secDataBuffers[1].cbBuffer];
						Array.Copy(messageMac, 0, outMac, 0, outMac.Length);

						return outMac;
					}
				}
			}
		}

		/*
		 * Validates a message's MAC by starting at the packetOffset. Prior to calling this function, you must first call ExchangeToken
		 * until it returns true.
		 */
		internal unsafe void VerifyMessage(byte[] messageBuffer, uint packetOffset, byte[] messageMac) {
			SecBufferDesc secBufferDesc = new SecBufferDesc();

			SecBuffer[] secDataBuffers = new SecBuffer[2];

			fixed (SecBuffer* pBuffers = secDataBuffers) {
				fixed (byte* pMessageBuffer = messageBuffer, pMessageMac = messageMac) {
					secDataBuffers[0] = new SecBuffer();
					secDataBuffers[0].pvBuffer = pMessageBuffer;
					secDataBuffers[0].cbBuffer = messageBuffer.Length;
					// Types 1 and 2 are SECBUFFER_DATA and SECBUFFER_TOKEN, matching the layout
					// SignMessage produces.
					secDataBuffers[0].BufferType = 1;

					secDataBuffers[1] = new SecBuffer();
					secDataBuffers[1].pvBuffer = pMessageMac;
					secDataBuffers[1].cbBuffer = messageMac.Length;
					secDataBuffers[1].BufferType = 2;

					secBufferDesc.cBuffers = 2;
					secBufferDesc.pBuffers = pBuffers;
					secBufferDesc.ulVersion = 0; //DevGuide; obsolete

					// The quality-of-protection value that comes back is not checked.
					uint messageQop = 0;

					int secStatus = SecurityBase.VerifySignature(contextHandle, &secBufferDesc, packetOffset, ref messageQop);

					// A tampered message or a wrong MAC shows up as a negative status and is
					// raised as an exception. The method never returns false.
					if (secStatus < 0) {
						string msg = String.Format("Error Verifying Signature ({0:X8}): {1}", secStatus, NativeHelpers.GetLastErrorMessage());
						throw new SystemException(msg);
					}
				}
			}
		}

		//Supporting functions

		/*
		 * Queries the attributes of the security context. Call this function when you want information about a security context
		 * (for example, names), but you do not need the full context information.
		 */
		private unsafe int QueryNativeNames(SecHandle ctx, uint what, ref SecNameBuffers buffer) {
			fixed (SecNameBuffers* buf = &buffer)
				return SecurityBase.QueryContextAttributes(ctx, what, buf);
		}
		private unsafe int QueryNames(SecHandle ctx, uint what, ref SecNameBuffer buffer) {
			fixed (SecNameBuffer* buf = &buffer)
				return SecurityBase.QueryContextAttributes(ctx, what, buf);
		}

		/// <summary>
		/// Off by default, so sessions do not share credential handles unless this is turned on
		/// explicitly.
		/// </summary>
		private static bool cachingEnabled = false;

		/*
		 * Gets the native name associated with this security context.
		 */
		private unsafe string GetNativeName() {
			SecNameBuffers nameBuffer = new SecNameBuffers();

			const uint SECPKG_ATTR_NATIVE_NAMES = 13;

			int secStatus = QueryNativeNames(contextHandle, SECPKG_ATTR_NATIVE_NAMES, ref nameBuffer);

			if (secStatus != 0) {
				string msg = String.Format("Could not query for authenticated user name ({0:X8}): {1}", secStatus,
					NativeHelpers.FormatErrorMessage(secStatus));
				throw new SystemException(msg);
			}

			try {
				// The string is read before the finally block frees the buffer it points into.
				if (nameBuffer.y != IntPtr.Zero) {
					return Marshal.PtrToStringAnsi(nameBuffer.y);
				}
			} finally {
				if (nameBuffer.y != IntPtr.Zero) {
					SecurityBase.FreeContextBuffer(nameBuffer.y.ToPointer());
				}

				// The second native name is never read, but it is still allocated by the package
				// and must be freed.
				if (nameBuffer.g != IntPtr.Zero) {
					SecurityBase.FreeContextBuffer(nameBuffer.g.ToPointer());
				}
			}

			// This is reached only when the package returned no client name.
			return "";
		}

		/*
		 * Gets the name associated with this security context.
		 */
		private unsafe string GetContextName() {
			SecNameBuffer nameBuffer = new SecNameBuffer();

			const uint SECPKG_ATTR_NAMES = 1;

			int secStatus = QueryNames(contextHandle, SECPKG_ATTR_NAMES, ref nameBuffer);

			if (secStatus != 0) {
				string msg = String.Format("Could not query for authenticated user name ({0:X8}): {1}", secStatus,
					NativeHelpers.FormatErrorMessage(secStatus));
				throw new SystemException(msg);
			}

			try {
				if (nameBuffer.y != IntPtr.Zero) {
					return Marshal.PtrToStringAnsi(nameBuffer.y);
				}
			} finally {
				if (nameBuffer.y != IntPtr.Zero) {
					SecurityBase.FreeContextBuffer(nameBuffer.y.ToPointer());
				}
			}

			return "";
		}
	}
}
