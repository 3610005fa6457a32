/*
 * Provides the Psclient component's license lookup, a property-editor hook that shows an about
 * box, and the argument classes carried by its SCP events. At runtime GetLicense reads a key saved
 * in the LicenseContext, wraps it in a LicenseBlob and copies it onto the Psclient instance.
 * Otherwise it asks LicenseKeyStore for a key and stores it in the context for later runtime
 * lookups. Each event-argument class exposes public read-only properties over internal fields that
 * the raising code fills before the event fires. A few properties are settable so a handler can
 * send an answer back. Byte-array fields are turned into text through CertificateEncoder.ToText
 * using the instance's Charset.
 */
namespace nsoftware.RaldaRix {
    using App.Certificates;
    using System.ComponentModel;
    using System;

   /// <summary>
   /// License provider whose GetLicense returns either a blob built from a saved key or, in every
   /// other case that reaches the end, an empty blob.
   /// </summary>
   internal sealed class PsclientExtraValues : LicenseProvider
   {
      public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {  
         int result = 0;
         LicenseBlob license = null;
         { 
            // With no context there is nothing to read or save, so null is returned.
            if (null == context)
               return null;
            // The saved key is only consulted in runtime mode; design-time calls skip straight to
            // fetching a key from the store.
            if (context.UsageMode == LicenseUsageMode.Runtime) {
               string str = context.GetSavedLicenseKey(type, null);
               if (str != null) {
                  // The key text gets a trailing NUL character appended and is encoded with the
                  // platform default encoding before being wrapped.
                  license = new LicenseBlob(System.Text.Encoding.Default.GetBytes(str + "\0"));
                  // The instance must be a Psclient, since the cast fails for any other type and
                  // the next line dereferences it.
                  Psclient psclient = (Psclient)instance;
                  psclient.RuntimeLicense = str;
               }
               if (license != null) {
                  return license;
               }
            }
            if (license == null) {
               String key;
               key = null;
               // The result code is passed by reference, and any exception from the store is
               // swallowed so key stays null and nothing is saved.
               try {
                  key = LicenseKeyStore.GetRuntimeKey(11, type, ref result);
               } catch (System.Exception) {
               }
               if (key != null) {
                  // Saving the key into the context lets a later runtime call find it through
                  // GetSavedLicenseKey.
                  context.SetSavedLicenseKey(type, key);
               }
            }
         }         
         // Reached when no saved key was returned above, whether or not a key was stored into the
         // context.
         return new LicenseBlob(null);
      }
   }

   [System.Runtime.InteropServices.ComVisible(false)]
   public class AboutPsclientTypeEditor : AboutUITypeEditor 
   {
      public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) { 
          // Passes the same code, 11, that GetLicense gives to LicenseKeyStore.
          return ShowAbout(11, context, provider, value);
      }          
   }

   public class ScpConnectedEventArgs : System.EventArgs {
      /// <summary>
      /// Not read by any member of this class, unlike the Charset fields that feed
      /// CertificateEncoder.ToText in later classes.
      /// </summary>
      internal string Charset = null;
      public  int StatusCode {
         get {
            return this._StatusCode; 
         } 
      }
      public  string Description {
         get { 
            return this._Description; 
         } 
      }      
      internal int _StatusCode = (int)0;
      internal string _Description = null;

      public ScpConnectedEventArgs() { 
      }
   }

   public class ScpConnectionStatusEventArgs : System.EventArgs {
      internal string Charset = null;
      public  string ConnectionEvent {
         get {
            return this._ConnectionEvent; 
         } 
      }
      public  int StatusCode {
         get {
            return this._StatusCode; 
         } 
      }
      public  string Description {
         get { 
            return this._Description; 
         } 
      }      
      internal string _ConnectionEvent = null;
      internal int _StatusCode = (int)0;
      internal string _Description = null;

      public ScpConnectionStatusEventArgs() { 
      }
   }

   public class ScpDisconnectedEventArgs : System.EventArgs {
      internal string Charset = null;
      public  int StatusCode {
         get {
            return this._StatusCode; 
         } 
      }
      public  string Description {
         get { 
            return this._Description; 
         } 
      }      
      internal int _StatusCode = (int)0;
      internal string _Description = null;

      public ScpDisconnectedEventArgs() { 
      }
   }

   public class ScpEndTransferEventArgs : System.EventArgs {
      internal string Charset = null;
      public  int Direction {
         get {
            return this._Direction; 
         } 
      }      
      internal int _Direction = (int)0;

      public ScpEndTransferEventArgs() { 
      }
   }

   public class ScpErrorEventArgs : System.EventArgs {
      internal string Charset = null;
      public  int ErrorCode {
         get {
            return this._ErrorCode; 
         } 
      }
      public  string Description {
         get { 
            return this._Description; 
         } 
      }      
      internal int _ErrorCode = (int)0;
      internal string _Description = null;

      public ScpErrorEventArgs() { 
      }
   }

   public class ScpSSHCustomAuthEventArgs : System.EventArgs {
      internal string Charset = null;
      /// <summary>
      /// Settable so a handler can replace the packet with its own reply.
      /// </summary>
      public  string Packet {
         get {
            return this._Packet; 
         } 
         set {
            this._Packet = value; 
         } 
      }      
      internal string _Packet = null;

      public ScpSSHCustomAuthEventArgs() { 
      }
   }

   public class ScpSSHKeyboardInteractiveEventArgs : System.EventArgs {
      internal string Charset = null;
      public  string Name {
         get {
            return this._Name; 
         } 
      }
      public  string Instructions {
         get {
            return this._Instructions; 
         } 
      }
      public  string Prompt {
         get {
            return this._Prompt; 
         } 
      }
      /// <summary>
      /// The only settable property here, so a handler writes its answer to Prompt into it; it
      /// starts as null.
      /// </summary>
      public  string Response {
         get {
            return this._Response; 
         } 
         set {
            this._Response = value; 
         } 
      }
      /// <summary>
      /// Read-only to handlers; set through the internal field by the raising code.
      /// </summary>
      public  bool EchoResponse {
         get {
            return this._EchoResponse; 
         } 
      }      
      internal string _Name = null;
      internal string _Instructions = null;
      internal string _Prompt = null;
      internal string _Response = null;
      internal bool _EchoResponse = (bool)false;

      public ScpSSHKeyboardInteractiveEventArgs() { 
      }
   }

   public class ScpSSHServerAuthenticationEventArgs : System.EventArgs {
      internal string Charset = null;
      public  byte[] HostKeyB {
         get {
            return this._HostKeyB; 
         } 
      }
      /// <summary>
      /// Decoded from HostKeyB on every read, using whatever Charset holds at that moment,
      /// including null.
      /// </summary>
      public  string HostKey {
         get {
            return CertificateEncoder.ToText(HostKeyB, Charset); 
         } 
      }
      public  string Fingerprint {
         get {
            return this._Fingerprint; 
         } 
      }
      public  string KeyAlgorithm {
         get {
            return this._KeyAlgorithm; 
         } 
      }
      /// <summary>
      /// Defaults to false through _Accept, so a handler must set it to true to accept the key.
      /// </summary>
      public  bool Accept {
         get {
            return this._Accept; 
         } 
         set {
            this._Accept = value; 
         } 
      }      
      internal byte[] _HostKeyB = null;
      internal string _Fingerprint = null;
      internal string _KeyAlgorithm = null;
      internal bool _Accept = (bool)false;

      public ScpSSHServerAuthenticationEventArgs() { 
      }
   }

   public class ScpSSHStatusEventArgs : System.EventArgs {
      internal string Charset = null;
      public  string Message {
         get {
            return this._Message; 
         } 
      }      
      internal string _Message = null;

      public ScpSSHStatusEventArgs() { 
      }
   }

   public class ScpStartTransferEventArgs : System.EventArgs {
      internal string Charset = null;
      public  int Direction {
         get {
            return this._Direction; 
         } 
      }      
      internal int _Direction = (int)0;

      public ScpStartTransferEventArgs() { 
      }
   }

   public class ScpTransferEventArgs : System.EventArgs {
      internal string Charset = null;
      public  int Direction {
         get {
            return this._Direction; 
         } 
      }
      public  long BytesTransferred {
         get {
            return this._BytesTransferred; 
         } 
      }
      /// <summary>
      /// Read-only; filled through _PercentDone together with BytesTransferred by the raising code.
      /// </summary>
      public  int PercentDone {
         get {
            return this._PercentDone; 
         } 
      }
      public  byte[] TextB {
         get {
            return this._TextB; 
         } 
      }
      /// <summary>
      /// Built from TextB on each get with the current Charset, so repeated reads decode again
      /// rather than caching.
      /// </summary>
      public  string Text {
         get {
            return CertificateEncoder.ToText(TextB, Charset); 
         } 
      }      
      internal int _Direction = (int)0;
      internal long _BytesTransferred = (long)0;
      internal int _PercentDone = (int)0;
      /// <summary>
      /// Stays null until the raising code assigns it, and that null is what Text passes to
      /// CertificateEncoder.ToText.
      /// </summary>
      internal byte[] _TextB = null;

      public ScpTransferEventArgs() { 
      }
   }
}
