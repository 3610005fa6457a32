/*
 * Base for codec objects, combining program-wide text and byte constants, runtime detection, and
 * per-instance state. That state holds a synchronization object, charset settings and errors
 * waiting to be rethrown. Work that hits an error records it with SetError, and ThrowPendingErrors
 * later raises it on the caller's thread, both under SyncRoot. ApplyConfig reads or changes a
 * named option: an option without a value returns the current setting as text, and one with a
 * value sets it and returns an empty string. Dispose funnels into the overridable
 * ReleaseResources.
 */
using System;

#pragma warning disable 0219
#pragma warning disable 1591

namespace App.Certificates
{
	internal class CodecBase : System.IDisposable
	{
		protected static bool IsMono = false;

		public static byte[] EmptyBytes = new byte[0];

		public static char[] EmptyChars = new char[0];
		public static string EmptyString = "";

		public static string CarriageReturn = "\r";
		public static string LineFeed = "\n";
		/// <summary>
		/// Static initializers run in textual order, so CarriageReturn and LineFeed are set before
		/// NewLine is built from them.
		/// </summary>
		public static string NewLine = CarriageReturn + LineFeed;

		public static string Colon = ":";

		/// <summary>
		/// These arrays start zeroed and are filled by the static constructor, which runs after all
		/// static initializers.
		/// </summary>
		public static byte[] CrByte = new byte[1];

		public static byte[] LfByte = new byte[1];

		public static byte[] CrLfBytes = new byte[2];

		public static byte[] DoubleCrLfBytes = new byte[4];

		public static bool IsMonoRuntime()
		{
			return IsMono;
		}

		public static string NewLineText = NewLine;
		public static byte[] NewLineBytes = ByteSegments.GetBytes(NewLineText);
		public static string Backslash = "\\";

		public static bool UsePlatformSecurity = true;
        public static bool UseFipsCompliance = false;

		static CodecBase()
		{
			CrByte[0] = 13;
			LfByte[0] = 10;

			CrLfBytes[0] = 13;
			CrLfBytes[1] = 10;

			DoubleCrLfBytes[0] = 13;
			DoubleCrLfBytes[1] = 10;
			DoubleCrLfBytes[2] = 13;
			DoubleCrLfBytes[3] = 10;

            try
			{
                // Any exception from this configuration lookup is discarded, so it cannot make
                // type initialization fail.
                System.Configuration.ConfigurationSettings.GetConfig("");
			}
			catch (System.Exception)
			{
			}

            // Running on Mono turns UsePlatformSecurity off by default.
            if (System.Type.GetType("Mono.Runtime") != null)
            {
                IsMono = true;
                UsePlatformSecurity = false;
            }
		}

		public bool Enabled = false;
		protected internal CodecSettings Settings = new CodecSettings(false);
		protected internal EngineException PendingException = null;
		protected internal EngineException DeferredException = null;

		protected internal bool IsDisposed = false;
		protected internal object SyncRoot = null;

		/// <summary>
		/// Throws 202 on a null sync root. SetCharsetMode is virtual and called here, so a derived
		/// override runs before the derived constructor body.
		/// </summary>
		protected internal CodecBase(object syncRoot)
		{
			this.SetSyncRoot(syncRoot);
			this.SetCharsetMode(this.GetDefaultCharsetMode());
		}
		
		public object GetSyncRoot()
		{
			return SyncRoot;
		}

		public void SetSyncRoot(object syncRoot)
		{
			if (syncRoot == null)
				throw new EngineException(202, "Synchronization object cannot be null.");

			SyncRoot = syncRoot;
		}
		
		protected internal virtual int GetDefaultCharsetMode()
		{
            if (ByteSegments.kl().CodePage == 932) return 1;

            return 0;
		}

		/// <summary>
		/// Exceptions from Dispose are swallowed in the finalizer.
		/// </summary>
		~CodecBase()
		{
			try
			{
				Dispose();
			}
			catch
			{
			}
		}

		/// <summary>
		/// ReleaseResources gets true on the first call and false afterwards. IsDisposed is set
		/// even when it throws.
		/// </summary>
		public void Dispose()
		{
			try
			{
				this.ReleaseResources(!IsDisposed);
			}
			finally
			{
				IsDisposed = true;
			}
		}

		public virtual void ReleaseResources(bool disposing)
		{
		}

		public virtual void OnFlagChanged(bool value)
		{
		}
		
		public virtual void SetCharsetMode(int mode)
		{
			Settings.kI(mode);
		}
		
		public virtual int GetCharsetMode()
		{
			return Settings.kl();
		}

		public virtual void SetEncoding(string encoding)
		{
			Settings.kO(encoding);
		}
		
		public virtual string GetEncoding()
		{
			return Settings.kM();
		}
		
		/// <summary>
		/// Null clears the pending error. Otherwise only the first error is kept until cleared, and
		/// a non-EngineException is wrapped.
		/// </summary>
		public virtual void SetError(System.Exception error)
		{
			object os;

			{
				System.Threading.Monitor.Enter(os = SyncRoot);

				try
				{
			        if (error == null)
					{
						PendingException = null;
					}
					else if (PendingException == null)
					{
						PendingException = (error is EngineException) ? (EngineException) error : new EngineException(error);
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(os);
				}
			}
		}

		/// <summary>
		/// Throws at most one error per call, the pending one before the deferred one. The finally
		/// blocks clear the field before the exception leaves, so each error is raised once.
		/// </summary>
		protected internal void ThrowPendingErrors()
		{
			object os;

			{
				System.Threading.Monitor.Enter(os = SyncRoot);

				try
				{
					if (PendingException != null)
					{
						try
						{
							throw PendingException;
						}
						finally
						{
							PendingException = null;
						}
					}
					if (DeferredException != null)
					{
						try
						{
							throw DeferredException;
						}
						finally
						{
							DeferredException = null;
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(os);
				}
			}
		}

		/// <summary>
		/// Unknown names throw 202. Setting UseFIPSCompliantAPI also switches the default crypto
		/// provider. The two security flags are static, so setting them affects every instance.
		/// </summary>
		protected internal virtual string ApplyConfig(ChannelOptions option)
		{
			if (option.NameEquals("UsePlatformSecurityAPI"))
			{
                if (!option.HasValue()) return CodecBase.EmptyString + UsePlatformSecurity;
                UsePlatformSecurity = option.GetBoolValue();
            }
            else if (option.NameEquals("UseFIPSCompliantAPI"))
			{
                if (!option.HasValue()) return CodecBase.EmptyString + UseFipsCompliance;
                UseFipsCompliance = option.GetBoolValue();
				CryptoProvider.SetDefaultProviderByFlag(UseFipsCompliance);
			}
			else if (option.NameEquals("CryptoProvider"))
			{
                if (!option.HasValue()) return CryptoProvider.GetDefaultProvider().GetProviderName();
				CryptoProvider.SetDefaultProvider((object)option.GetValue());
			}
			else if (option.NameEquals("charset") || option.NameEquals("encoding"))
			{
                if (!option.HasValue()) return this.GetEncoding();
				this.SetEncoding(option.GetValue());
			}
			else if (option.NameEquals("charsetmode"))
			{
                if (!option.HasValue()) return CodecBase.EmptyString + this.GetCharsetMode();
				this.SetCharsetMode(option.GetIntValue());
			}
			else
			{
				throw new EngineException(202, "Unknown config property name \"" + option.kM() + "\".");
			}

			return CodecBase.EmptyString;
		}

		public string ApplyConfigText(string text)
		{
			return this.ApplyConfig(new ChannelOptions(text));
		}

		public void ReportException(EngineException error)
		{
			if (error != null)
			{
				this.ReportError(error.GetCode(), error.GetDescription());
			}
			else
			{
				this.ReportError(0, "OK");
			}
		}
		
		public virtual void ReportError(int code, string description)
		{
		}

		public virtual int CompareStrings(string first, string second)
		{
			return first.CompareTo(second);
		}

		public virtual int CompareIgnoreCase(string first, string second)
		{
			// Lowercases both strings with the current culture, then uses the culture-sensitive
			// CompareTo.
			return first.ToLower().CompareTo(second.ToLower());
		}

		/// <summary>
		/// Compares only the first count characters of each string; a shorter string is used whole.
		/// </summary>
		public virtual int CompareFirstChars(string first, string second, int count)
		{
			int a = System.Math.Min(first.Length, count);
			int i = System.Math.Min(second.Length, count);

			return ByteSegments.Substring(first, 0, a).CompareTo(ByteSegments.Substring(second, 0, i));
		}
	}
}
