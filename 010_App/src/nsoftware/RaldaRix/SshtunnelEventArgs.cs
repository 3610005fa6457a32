/*
 * Supplies a license provider for the Sshreversetunnel component and the event-argument classes
 * its events carry. At runtime the provider reuses a key already saved in the license context and
 * passes that key to the component. When no saved key is used, it asks LicenseKeyStore for a key
 * and stores any key it gets in the context. Each argument class exposes read-only properties over
 * internal fields that only code in the same assembly can set. Some classes add settable members
 * (Accept, Response, Packet) through which a handler passes an answer back.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using App.Certificates;
using nsoftware.RaldaRix;

namespace nsoftware.RaldaRix {
   internal sealed class SshreversetunnelExtraValues : LicenseProvider {
      /// <summary>
      /// With no context this returns null; on every other path it returns a LicenseBlob, either
      /// one built from the saved key or an empty one built from null.
      /// </summary>
      public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
         int flags = 0;
         LicenseBlob licF = null;
         string s;

         if (null == context)
            return null;

         if (context.UsageMode == LicenseUsageMode.Runtime) {
            s = context.GetSavedLicenseKey(type, null);
            if (s != null) {
               // The key is NUL-terminated before encoding with the system default code page, so a
               // key "AB" becomes the bytes of "AB\0".
               licF = new LicenseBlob(System.Text.Encoding.Default.GetBytes(s + "\0"));
               ((Sshreversetunnel)instance).RuntimeLicense = s;
            }

            if (licF != null)
               return licF;
         }

         // licF is always null at this point, because a non-null blob has already been returned,
         // so this runs outside runtime mode or when no key was saved.
         if (licF == null) {
            s = null;
            // A lookup that throws leaves s null, so nothing is saved to the context.
            try {
               s = LicenseKeyStore.GetRuntimeKey(19, type, ref flags);
            }
            catch (Exception) {}
            if (s != null)
               context.SetSavedLicenseKey(type, s);
         }

         // Whether or not a key was found, the caller gets an empty blob here.
         return new LicenseBlob(null);
      }

   }

   public class SshtunnelDataInEventArgs : EventArgs {
      public string ConnectionId { get { return _ConnectionId; } }
      public byte[] TextB { get { return _TextB; } }
      /// <summary>
      /// The bytes are decoded again on every read, using whatever Charset holds at that moment.
      /// </summary>
      public string Text { get { return CertificateEncoder.ToText(TextB, Charset); } }
      public bool EOL { get { return _EOL; } }

      internal string Charset = null;
      internal string _ConnectionId = null;
      internal byte[] _TextB = null;
      internal bool _EOL = false;

      public SshtunnelDataInEventArgs() { }
   }

   public class SshtunnelDisconnectedEventArgs : EventArgs {
      public string ConnectionId { get { return _ConnectionId; } }
      public int StatusCode { get { return _StatusCode; } }
      public string Description { get { return _Description; } }

      internal string Charset = null;
      internal string _ConnectionId = null;
      internal int _StatusCode = 0;
      internal string _Description = null;

      public SshtunnelDisconnectedEventArgs() { }
   }

   public class SshtunnelErrorEventArgs : EventArgs {
      public string ConnectionId { get { return _ConnectionId; } }
      public int ErrorCode { get { return _ErrorCode; } }
      public string Description { get { return _Description; } }

      internal string Charset = null;
      internal string _ConnectionId = null;
      internal int _ErrorCode = 0;
      internal string _Description = null;

      public SshtunnelErrorEventArgs() { }
   }

   public class SshtunnelSSHCustomAuthEventArgs : EventArgs {
      /// <summary>
      /// The only member of this class with a setter, so a handler can replace the packet text.
      /// </summary>
      public string Packet {
         get { return _Packet; }
         set { _Packet = value; }
      }

      internal string Charset = null;
      internal string _Packet = null;

      public SshtunnelSSHCustomAuthEventArgs() { }
   }

   public class SshtunnelSSHKeyboardInteractiveEventArgs : EventArgs {
      public string Name { get { return _Name; } }
      public string Instructions { get { return _Instructions; } }
      public string Prompt { get { return _Prompt; } }
      /// <summary>
      /// Starts null; a handler answers the prompt by assigning this.
      /// </summary>
      public string Response {
         get { return _Response; }
         set { _Response = value; }
      }
      public bool EchoResponse { get { return _EchoResponse; } }

      internal string Charset = null;
      internal string _Name = null;
      internal string _Instructions = null;
      internal string _Prompt = null;
      internal string _Response = null;
      internal bool _EchoResponse = false;

      public SshtunnelSSHKeyboardInteractiveEventArgs() { }
   }

   public class SshtunnelSSHServerAuthenticationEventArgs : EventArgs {
      public byte[] HostKeyB { get { return _HostKeyB; } }
      /// <summary>
      /// Like Text on the data event, this decodes HostKeyB with Charset on each read.
      /// </summary>
      public string HostKey { get { return CertificateEncoder.ToText(HostKeyB, Charset); } }
      public string Fingerprint { get { return _Fingerprint; } }
      public string KeyAlgorithm { get { return _KeyAlgorithm; } }
      /// <summary>
      /// Starts false, so a handler that never sets it leaves the value false.
      /// </summary>
      public bool Accept {
         get { return _Accept; }
         set { _Accept = value; }
      }

      internal string Charset = null;
      internal byte[] _HostKeyB = null;
      internal string _Fingerprint = null;
      internal string _KeyAlgorithm = null;
      internal bool _Accept = false;

      public SshtunnelSSHServerAuthenticationEventArgs() { }
   }

   public class SshtunnelSSHStatusEventArgs : EventArgs {
      public string Message { get { return _Message; } }

      internal string Charset = null;
      internal string _Message = null;

      public SshtunnelSSHStatusEventArgs() { }
   }

   public class SshtunnelConnectedEventArgs : EventArgs {
      public string ConnectionId { get { return _ConnectionId; } }
      public int StatusCode { get { return _StatusCode; } }
      public string Description { get { return _Description; } }

      internal string Charset = null;
      internal string _ConnectionId = null;
      internal int _StatusCode = 0;
      internal string _Description = null;

      public SshtunnelConnectedEventArgs() { }
   }

   public class SshtunnelConnectionRequestEventArgs : EventArgs {
      public string Address { get { return _Address; } }
      public int Port { get { return _Port; } }
      /// <summary>
      /// Starts false, so the incoming address and port stay unaccepted unless a handler sets true.
      /// </summary>
      public bool Accept {
         get { return _Accept; }
         set { _Accept = value; }
      }

      internal string Charset = null;
      internal string _Address = null;
      internal int _Port = 0;
      internal bool _Accept = false;

      public SshtunnelConnectionRequestEventArgs() { }
   }
}
