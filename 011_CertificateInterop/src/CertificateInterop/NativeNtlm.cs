using System;
using System.Runtime.InteropServices;
using nsoftware.Sys.Internal.Public;

namespace CertificateInterop {
	/*
	 * The SSPI engine behind SecuritySession (Kerberos and NTLM for GSSAPI), SystemNTLM and the older
	 * SspiContext: acquires credentials, runs the Initialize/AcceptSecurityContext steps, and seals or
	 * signs messages with an established context. Every call goes through SecurityBase's platform
	 * dispatch, so on a system without SSPI the first native call fails.
	 */
	internal class NativeNtlm : SecurityBase {
		/// <summary>
		/// The output token buffer; Kerberos tickets with large PACs need far more than NTLM's few
		/// hundred bytes.
		/// </summary>
		private const int MaxTokenSize = 65536;

		private const uint ISC_REQ_DELEGATE = 0x00000001;
		private const uint ISC_REQ_MUTUAL_AUTH = 0x00000002;
		private const uint ISC_REQ_REPLAY_DETECT = 0x00000004;
		private const uint ISC_REQ_SEQUENCE_DETECT = 0x00000008;
		private const uint ISC_REQ_CONFIDENTIALITY = 0x00000010;
		private const uint ISC_REQ_CONNECTION = 0x00000800;
		private const uint ISC_REQ_INTEGRITY = 0x00010000;

		/// <summary>
		/// SEC_I_COMPLETE_AND_CONTINUE: another round is needed, as with SEC_I_CONTINUE_NEEDED.
		/// </summary>
		private const int SEC_I_COMPLETE_AND_CONTINUE = 0x00090314;

		/// <summary>
		/// The quality of protection that asks for a signature without encryption.
		/// </summary>
		private const uint SECQOP_WRAP_NO_ENCRYPT = 0x80000001;

		private const uint SEC_WINNT_AUTH_IDENTITY_UNICODE = 2;

		/// <summary>
		/// Deletes the context and frees the credential, each only when present, and clears both
		/// references so a second call does nothing.
		/// </summary>
		internal static void FreeHandles(ref SecHandle credentialHandle, ref SecHandle contextHandle) {
			if (contextHandle != null) {
				DeleteSecurityContext(contextHandle);
				contextHandle = null;
			}

			if (credentialHandle != null) {
				FreeCredentialsHandle(credentialHandle);
				credentialHandle = null;
			}
		}

		/*
		 * Acquires a credential handle for the package and creates an empty context handle. With no
		 * user, domain or password the logged-on user's credentials are used. The target name is only
		 * needed later, by the handshake steps.
		 */
		internal static unsafe void y(string targetName, string packageName, string user, string domain, string password, bool inbound,
			ref SecHandle credentialHandle, ref SecHandle contextHandle) {
			bool explicitIdentity = (user != null && user.Length > 0) || (domain != null && domain.Length > 0) || (password != null && password.Length > 0);
			if (user == null) user = "";
			if (domain == null) domain = "";
			if (password == null) password = "";

			SecHandle handle = new SecHandle();
			ulong expiry = 0;
			int status;

			fixed (char* pUser = user, pDomain = domain, pPassword = password) {
				AuthIdentity identity = new AuthIdentity();
				identity.User = pUser;
				identity.UserLength = user.Length;
				identity.Domain = pDomain;
				identity.DomainLength = domain.Length;
				identity.Password = pPassword;
				identity.PasswordLength = password.Length;
				identity.Flags = (int)SEC_WINNT_AUTH_IDENTITY_UNICODE;

				status = AcquireCredentialsHandle(null, packageName, inbound ? SECPKG_CRED_INBOUND : SECPKG_CRED_OUTBOUND, null,
					explicitIdentity ? (void*)&identity : null, 0, 0, handle, &expiry);
			}

			if (status != 0) {
				string msg = String.Format("Could not acquire security credentials ({0:X8}): {1}", status, NativeHelpers.FormatErrorMessage(status));
				throw new SystemException(msg);
			}

			credentialHandle = handle;
			contextHandle = new SecHandle();
		}

		/*
		 * One step of the handshake: InitializeSecurityContext as client, AcceptSecurityContext as
		 * server. input is the peer's last token (null on the client's first step) and output the
		 * token to send back, which may be empty. Returns true while another round is needed.
		 */
		internal bool y(string packageName, string targetName, bool delegation, byte[] input, bool server,
			ref SecHandle credentialHandle, ref SecHandle contextHandle, out byte[] output) {
			return Step(targetName, delegation, input, server, credentialHandle, ref contextHandle, out output);
		}

		/*
		 * SystemNTLM's exchange: acquires the credential on the first round, then runs one step with
		 * the remote host as target name. Returns the token to send, empty when there is none.
		 */
		internal static byte[] GetAuthenticationToken(string packageName, string remoteHost, string user, string domain, string password,
			byte[] input, bool serverSide, ref SecHandle credentialHandle, ref SecHandle contextHandle) {
			if (credentialHandle == null) {
				y(remoteHost, packageName, user, domain, password, serverSide, ref credentialHandle, ref contextHandle);
			}

			byte[] output;
			Step(remoteHost, false, input, serverSide, credentialHandle, ref contextHandle, out output);
			return output;
		}

		private static unsafe bool Step(string targetName, bool delegation, byte[] input, bool server,
			SecHandle credentialHandle, ref SecHandle contextHandle, out byte[] output) {
			// A context handle the provider has not filled yet stands for "no context": the first
			// step passes null so that the provider creates one.
			if (contextHandle == null) {
				contextHandle = new SecHandle();
			}
			bool first = contextHandle.dwLower == IntPtr.Zero && contextHandle.dwUpper == IntPtr.Zero;
			SecHandle newContext = contextHandle;

			byte[] token = new byte[MaxTokenSize];
			// The client asks with ISC_REQ flags and the server with WinSSL's ASC_REQ flags; the two
			// sets share values except for integrity.
			uint requirements = server
				? (uint)(WinSSL.ASC_REQ_MUTUAL_AUTH | WinSSL.ASC_REQ_REPLAY_DETECT | WinSSL.ASC_REQ_SEQUENCE_DETECT | WinSSL.ASC_REQ_CONFIDENTIALITY | WinSSL.ASC_REQ_CONNECTION | WinSSL.ASC_REQ_INTEGRITY)
				: ISC_REQ_MUTUAL_AUTH | ISC_REQ_REPLAY_DETECT | ISC_REQ_SEQUENCE_DETECT | ISC_REQ_CONFIDENTIALITY | ISC_REQ_CONNECTION | ISC_REQ_INTEGRITY;
			if (delegation) {
				requirements |= ISC_REQ_DELEGATE;
			}
			uint attributes = 0;
			ulong expiry = 0;
			int status;
			SecBuffer outBuffer = new SecBuffer();
			SecBuffer inBuffer = new SecBuffer();
			SecBufferDesc outDesc = new SecBufferDesc();
			SecBufferDesc inDesc = new SecBufferDesc();

			fixed (byte* pToken = token, pInput = input) {
				outBuffer.cbBuffer = token.Length;
				outBuffer.BufferType = SECBUFFER_TOKEN;
				outBuffer.pvBuffer = pToken;
				outDesc.ulVersion = SECBUFFER_VERSION;
				outDesc.cBuffers = 1;
				outDesc.pBuffers = &outBuffer;

				inBuffer.cbBuffer = input == null ? 0 : input.Length;
				inBuffer.BufferType = SECBUFFER_TOKEN;
				inBuffer.pvBuffer = pInput;
				inDesc.ulVersion = SECBUFFER_VERSION;
				inDesc.cBuffers = 1;
				inDesc.pBuffers = &inBuffer;
				SecBufferDesc* pInDesc = (input == null || input.Length == 0) ? null : &inDesc;

				if (server) {
					status = AcceptSecurityContext(credentialHandle, first ? null : contextHandle, pInDesc, requirements, SECURITY_NATIVE_DREP,
						newContext, &outDesc, ref attributes, ref expiry);
				} else {
					status = InitializeSecurityContext(credentialHandle, first ? null : contextHandle, targetName, requirements, 0, SECURITY_NATIVE_DREP,
						pInDesc, 0, newContext, &outDesc, ref attributes, ref expiry);
				}
			}

			if (status < 0) {
				string msg = String.Format("Error in security context negotiation ({0:X8}): {1}", status, NativeHelpers.FormatErrorMessage(status));
				throw new SystemException(msg);
			}

			output = new byte[outBuffer.cbBuffer];
			Array.Copy(token, 0, output, 0, output.Length);

			return status == (int)SEC_I_CONTINUE_NEEDED || status == SEC_I_COMPLETE_AND_CONTINUE;
		}

		/*
		 * Seals (or, with signOnly, signs) a message. The result is the security token followed by
		 * the message, the layout DecryptMessage reads back.
		 */
		internal static unsafe byte[] EncryptMessage(SecHandle contextHandle, bool signOnly, byte[] message, int sequenceNumber) {
			SecPkgContextSizes sizes = QuerySizes(contextHandle);
			byte[] token = new byte[sizes.cbSecurityTrailer];
			byte[] data = (byte[])message.Clone();
			SecBuffer[] buffers = new SecBuffer[2];
			SecBufferDesc desc = new SecBufferDesc();

			fixed (SecBuffer* pBuffers = buffers)
			fixed (byte* pToken = token, pData = data) {
				buffers[0].cbBuffer = token.Length;
				buffers[0].BufferType = SECBUFFER_TOKEN;
				buffers[0].pvBuffer = pToken;
				buffers[1].cbBuffer = data.Length;
				buffers[1].BufferType = SECBUFFER_DATA;
				buffers[1].pvBuffer = pData;
				desc.ulVersion = SECBUFFER_VERSION;
				desc.cBuffers = 2;
				desc.pBuffers = pBuffers;

				int status = SecurityBase.EncryptMessage(contextHandle, signOnly ? SECQOP_WRAP_NO_ENCRYPT : 0, &desc, (uint)sequenceNumber);
				if (status < 0) {
					string msg = String.Format("Error encrypting message ({0:X8}): {1}", status, NativeHelpers.FormatErrorMessage(status));
					throw new SystemException(msg);
				}
			}

			byte[] result = new byte[buffers[0].cbBuffer + buffers[1].cbBuffer];
			Array.Copy(token, 0, result, 0, buffers[0].cbBuffer);
			Array.Copy(data, 0, result, buffers[0].cbBuffer, buffers[1].cbBuffer);
			return result;
		}

		/*
		 * Unseals a message built as EncryptMessage builds it: a security token of the context's
		 * trailer size, then the data. signedOnly tells whether the sender only signed it.
		 */
		internal static unsafe byte[] DecryptMessage(SecHandle contextHandle, byte[] message, int sequenceNumber, ref bool signedOnly) {
			SecPkgContextSizes sizes = QuerySizes(contextHandle);
			int tokenLength = Math.Min(sizes.cbSecurityTrailer, message.Length);
			byte[] token = new byte[tokenLength];
			byte[] data = new byte[message.Length - tokenLength];
			Array.Copy(message, 0, token, 0, tokenLength);
			Array.Copy(message, tokenLength, data, 0, data.Length);
			SecBuffer[] buffers = new SecBuffer[2];
			SecBufferDesc desc = new SecBufferDesc();
			uint qop = 0;

			fixed (SecBuffer* pBuffers = buffers)
			fixed (byte* pToken = token, pData = data) {
				buffers[0].cbBuffer = token.Length;
				buffers[0].BufferType = SECBUFFER_TOKEN;
				buffers[0].pvBuffer = pToken;
				buffers[1].cbBuffer = data.Length;
				buffers[1].BufferType = SECBUFFER_DATA;
				buffers[1].pvBuffer = pData;
				desc.ulVersion = SECBUFFER_VERSION;
				desc.cBuffers = 2;
				desc.pBuffers = pBuffers;

				int status = SecurityBase.DecryptMessage(contextHandle, &desc, (uint)sequenceNumber, ref qop);
				if (status < 0) {
					string msg = String.Format("Error decrypting message ({0:X8}): {1}", status, NativeHelpers.FormatErrorMessage(status));
					throw new SystemException(msg);
				}
			}

			signedOnly = qop == SECQOP_WRAP_NO_ENCRYPT;
			return data;
		}

		private static unsafe SecPkgContextSizes QuerySizes(SecHandle contextHandle) {
			SecPkgContextSizes sizes = new SecPkgContextSizes();
			int status = QueryContextAttributes(contextHandle, SECPKG_ATTR_SIZES, &sizes);
			if (status != 0) {
				string msg = String.Format("Could not query the context sizes ({0:X8}): {1}", status, NativeHelpers.FormatErrorMessage(status));
				throw new SystemException(msg);
			}
			return sizes;
		}
	}
}
