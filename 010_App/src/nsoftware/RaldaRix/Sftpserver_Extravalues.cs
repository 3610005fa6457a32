/*
 * Supplies the licensing hook, the About editor, the exception type and the event-argument classes
 * for the Sftp server component in this namespace. GetLicense is called with a LicenseContext: at
 * runtime it rebuilds a license from a key saved in that context, and otherwise it asks the key
 * store for a key and saves it into the context. Each event-args class pairs public properties
 * with internal underscore fields, which this assembly fills before raising the event. Properties
 * with setters are the values a handler writes back, so code in this assembly reads them only
 * after the handler returns.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.IO;
using System.Runtime.InteropServices;

using nsoftware.RaldaRix;

namespace nsoftware.RaldaRix{
    /// <summary>
    /// Derives from LicenseProvider, so the component framework calls GetLicense and uses the
    /// returned License object (or null) to decide whether the component may be created.
    /// </summary>
    internal sealed class SftpExtraValues : LicenseProvider {
        /// <summary>
        /// Tries the key saved in the context first, but only in Runtime mode. If that key is
        /// missing or the mode is not Runtime, it looks up a fresh key, saves it into the context
        /// when one is found, and returns a license built from null. The instance argument is used
        /// only on the runtime path that finds a saved key.
        /// </summary>
        public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
            int r = 0;
            App.Certificates.LicenseBlob license = null;
            string cachekey;
            // With no context there is nowhere to read or save a key, so the method returns null
            // instead of a license.
            if (null == context) {
                return null;
            }
            // Only the Runtime path may return a license built from a saved key. Design-time calls
            // skip this block and go straight to the key lookup below.
            if (context.UsageMode==LicenseUsageMode.Runtime) {
                cachekey = context.GetSavedLicenseKey(type, null);
                if (null != cachekey) {
                    // The key is encoded with Encoding.Default, the system ANSI code page, and a
                    // NUL character is appended so that the blob receives NUL-terminated bytes.
                    // For example, a six-character ASCII key becomes seven bytes.
                    license = new App.Certificates.LicenseBlob(Encoding.Default.GetBytes(cachekey + "\x00"));
                    // The cast requires instance to be an Sftp. Any other type throws
                    // InvalidCastException, and a null instance passes the cast but throws on the
                    // assignment below. The same key string is then stored on the control as
                    // RuntimeLicense.
                    Sftp ctl = (Sftp)instance;
                    ctl.RuntimeLicense = cachekey;
                }
                // The license is non-null here only if a saved key was found, and in that case the
                // method returns at once and skips the lookup and save below.
                if (license != null) {
                    return license;
                }
            }

            // This check is always true when reached, because the Runtime path returns whenever it
            // built a license. Both design-time calls and runtime calls with no saved key end up
            // here.
            if (license == null) {
                cachekey = null;
                try {
                    // The 17 is the same value that AboutSftpTypeEditor passes to ShowAbout. Any
                    // exception from the key store is discarded, so cachekey stays null and
                    // nothing is saved.
                    cachekey = App.Certificates.LicenseKeyStore.GetRuntimeKey(17, type, ref r);
                } catch (Exception) {
                }
                if (cachekey != null) {
                    // When the framework calls this at design time, saving the key into the
                    // context makes it available through GetSavedLicenseKey on a later Runtime
                    // call, which is the path above.
                    context.SetSavedLicenseKey(type, cachekey);
                }
            }
            // This fallback is returned whether or not a key was found or saved, so callers get a
            // non-null license on every path except a null context.
            return new App.Certificates.LicenseBlob(null);
        }
    }

    /// <summary>
    /// Hiding the editor from COM keeps it visible only to .NET designers that use UITypeEditor.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]

    public class AboutSftpTypeEditor : App.Certificates.AboutUITypeEditor
    {
        /// <summary>
        /// Shows the About display instead of editing the value, passing through the designer
        /// context, the service provider and the current value. The 17 matches the one used in
        /// GetLicense.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            return ShowAbout(17, context, provider, value);
        }
    }

    /// <summary>
    /// Carries errors from the Sftp server component. It supports the standard exception
    /// constructors and binary serialization, so it can be rethrown across serialization
    /// boundaries.
    /// </summary>
    [Serializable]
    public class RaldaRixSftpserverException : RaldaRixException {

        public RaldaRixSftpserverException() : base() {

        }

        public RaldaRixSftpserverException(string msg)
            : base(msg) {

        }

        public RaldaRixSftpserverException(String msg, Exception e)
            : base(msg, e) {

        }

        /// <summary>
        /// The deserialization constructor leaves all field restoration to the base class, because
        /// this type adds no fields of its own.
        /// </summary>
        protected RaldaRixSftpserverException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
            : base(info, context) {
            return;
        }

        /// <summary>
        /// The SerializationFormatter demand means callers must hold that permission before the
        /// object's state is written. All state comes from the base class.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)] 
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                base.GetObjectData(info, context);
            return;
        }

        /// <summary>
        /// Wraps an internal engine exception. The base constructor decides which message and inner
        /// data are carried over.
        /// </summary>
        internal RaldaRixSftpserverException(App.Certificates.EngineException e) :
            base(e) {
            return;
        }
    }

    /// <summary>
    /// Reports the outcome of a new connection. All three values are read-only to handlers, and
    /// StatusCode starts at 0 until this assembly sets it.
    /// </summary>
    public class SftpserverConnectedEventArgs : EventArgs {
        /// <summary>
        /// Charset is internal and starts null. Like the matching field in every class below, it is
        /// not exposed to handlers.
        /// </summary>
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public int StatusCode {get {return _StatusCode;}}
        public string Description {get {return _Description;}}

        internal string _ConnectionId = null;
        internal int _StatusCode = 0;
        internal string _Description = null;

        public SftpserverConnectedEventArgs() {
        }
    }

    /// <summary>
    /// Raised with the remote address and port before a connection is taken on. Accept is the
    /// handler's answer.
    /// </summary>
    public class SftpserverConnectionRequestEventArgs : EventArgs {
        internal String Charset = null;

        public string Address {get {return _Address;}}
        public int Port {get {return _Port;}}
        /// <summary>
        /// Accept starts false, so a handler that never sets it hands back false.
        /// </summary>
        public bool Accept {
            get { return _Accept; }
            set { _Accept = value; }
        }

        internal string _Address = null;
        internal int _Port = 0;
        internal bool _Accept = false;

        public SftpserverConnectionRequestEventArgs() {
        }
    }

    /// <summary>
    /// Describes a directory-creation request: who asked, the path, and the attribute set the
    /// client supplied. Only StatusCode is writable, and it is the handler's result.
    /// </summary>
    public class SftpserverDirCreateEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string Path {get {return _Path;}}
        public int FileType {get {return _FileType;}}
        public long FileSize {get {return _FileSize;}}
        public string FileOwner {get {return _FileOwner;}}
        public string FileGroup {get {return _FileGroup;}}
        public int FilePermissions {get {return _FilePermissions;}}
        public long FileATime {get {return _FileATime;}}
        public long FileCreateTime {get {return _FileCreateTime;}}
        public long FileMTime {get {return _FileMTime;}}
        public int FileAttribBits {get {return _FileAttribBits;}}
        public int FileAttribBitsValid {get {return _FileAttribBitsValid;}}
        public string OtherAttributes {get {return _OtherAttributes;}}
        /// <summary>
        /// StatusCode starts at 0. A handler changes it to report a different outcome, and this
        /// assembly reads it back after the event returns.
        /// </summary>
        public int StatusCode {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _Path = null;
        internal int _FileType = 0;
        internal long _FileSize = 0;
        internal string _FileOwner = null;
        internal string _FileGroup = null;
        internal int _FilePermissions = 0;
        internal long _FileATime = 0;
        internal long _FileCreateTime = 0;
        internal long _FileMTime = 0;
        internal int _FileAttribBits = 0;
        internal int _FileAttribBitsValid = 0;
        internal string _OtherAttributes = null;
        internal int _StatusCode = 0;

        public SftpserverDirCreateEventArgs() {
        }
    }

    /// <summary>
    /// Gives the connection, user and directory path for a listing request. The handler's only
    /// output is StatusCode, which starts at 0.
    /// </summary>
    public class SftpserverDirListEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string Path {get {return _Path;}}
        public int StatusCode {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _Path = null;
        internal int _StatusCode = 0;

        public SftpserverDirListEventArgs() {
        }
    }

    /// <summary>
    /// Describes a directory-removal request with the same connection, user and path shape as
    /// DirList. StatusCode is the handler's result.
    /// </summary>
    public class SftpserverDirRemoveEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string Path {get {return _Path;}}
        public int StatusCode {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _Path = null;
        internal int _StatusCode = 0;

        public SftpserverDirRemoveEventArgs() {
        }
    }

    /// <summary>
    /// Reports a closed connection with a status code and description. Every property is read-only
    /// here.
    /// </summary>
    public class SftpserverDisconnectedEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public int StatusCode {get {return _StatusCode;}}
        public string Description {get {return _Description;}}

        internal string _ConnectionId = null;
        internal int _StatusCode = 0;
        internal string _Description = null;

        public SftpserverDisconnectedEventArgs() {
        }
    }

    /// <summary>
    /// Reports an error on a connection. ErrorCode and Description are read-only, and no handler
    /// result is collected.
    /// </summary>
    public class SftpserverErrorEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public int ErrorCode {get {return _ErrorCode;}}
        public string Description {get {return _Description;}}

        internal string _ConnectionId = null;
        internal int _ErrorCode = 0;
        internal string _Description = null;

        public SftpserverErrorEventArgs() {
        }
    }

    /// <summary>
    /// Identifies the file being closed by connection, user and path. StatusCode is the handler's
    /// result.
    /// </summary>
    public class SftpserverFileCloseEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string Path {get {return _Path;}}
        public int StatusCode {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _Path = null;
        internal int _StatusCode = 0;

        public SftpserverFileCloseEventArgs() {
        }
    }

    /// <summary>
    /// Describes an open request: the requested access, the flags and the client's attribute set. A
    /// handler may supply a Handle and a StatusCode in return.
    /// </summary>
    public class SftpserverFileOpenEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string Path {get {return _Path;}}
        public int DesiredAccess {get {return _DesiredAccess;}}
        public int Flags {get {return _Flags;}}
        public int FileType {get {return _FileType;}}
        public long FileSize {get {return _FileSize;}}
        public string FileOwner {get {return _FileOwner;}}
        public string FileGroup {get {return _FileGroup;}}
        public int FilePermissions {get {return _FilePermissions;}}
        public long FileATime {get {return _FileATime;}}
        public long FileCreateTime {get {return _FileCreateTime;}}
        public long FileMTime {get {return _FileMTime;}}
        public int FileAttribBits {get {return _FileAttribBits;}}
        public int FileAttribBitsValid {get {return _FileAttribBitsValid;}}
        public string OtherAttributes {get {return _OtherAttributes;}}
        /// <summary>
        /// Handle starts null. If the handler sets it, the string becomes the handle that later
        /// FileRead and FileWrite events carry in their read-only Handle property.
        /// </summary>
        public string Handle {
            get { return _Handle; }
            set { _Handle = value; }
        }
        public int StatusCode {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _Path = null;
        internal int _DesiredAccess = 0;
        internal int _Flags = 0;
        internal int _FileType = 0;
        internal long _FileSize = 0;
        internal string _FileOwner = null;
        internal string _FileGroup = null;
        internal int _FilePermissions = 0;
        internal long _FileATime = 0;
        internal long _FileCreateTime = 0;
        internal long _FileMTime = 0;
        internal int _FileAttribBits = 0;
        internal int _FileAttribBitsValid = 0;
        internal string _OtherAttributes = null;
        internal string _Handle = null;
        internal int _StatusCode = 0;

        public SftpserverFileOpenEventArgs() {
        }
    }

    /// <summary>
    /// Names the open file by Handle, not by path, together with the offset and the byte count
    /// requested. StatusCode is the handler's result.
    /// </summary>
    public class SftpserverFileReadEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string Handle {get {return _Handle;}}
        public long FileOffset {get {return _FileOffset;}}
        /// <summary>
        /// Length is int while FileOffset is long, so a single request is limited to int range,
        /// while offsets can go beyond it.
        /// </summary>
        public int Length {get {return _Length;}}
        public int StatusCode {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _Handle = null;
        internal long _FileOffset = 0;
        internal int _Length = 0;
        internal int _StatusCode = 0;

        public SftpserverFileReadEventArgs() {
        }
    }

    /// <summary>
    /// Describes a file-removal request by connection, user and path. StatusCode is the handler's
    /// result.
    /// </summary>
    public class SftpserverFileRemoveEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string Path {get {return _Path;}}
        public int StatusCode {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _Path = null;
        internal int _StatusCode = 0;

        public SftpserverFileRemoveEventArgs() {
        }
    }

    /// <summary>
    /// Carries both the old and the new path, plus Flags whose meaning is left to the handler.
    /// StatusCode is the handler's result.
    /// </summary>
    public class SftpserverFileRenameEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string Path {get {return _Path;}}
        public string NewPath {get {return _NewPath;}}
        public int Flags {get {return _Flags;}}
        public int StatusCode {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _Path = null;
        internal string _NewPath = null;
        internal int _Flags = 0;
        internal int _StatusCode = 0;

        public SftpserverFileRenameEventArgs() {
        }
    }

    /// <summary>
    /// Identifies the target by Handle and FileOffset. Unlike FileRead, it exposes no length.
    /// StatusCode is the handler's result.
    /// </summary>
    public class SftpserverFileWriteEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string Handle {get {return _Handle;}}
        public long FileOffset {get {return _FileOffset;}}
        public int StatusCode {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _Handle = null;
        internal long _FileOffset = 0;
        internal int _StatusCode = 0;

        public SftpserverFileWriteEventArgs() {
        }
    }

    /// <summary>
    /// Unlike SetAttributes, every attribute property here has a setter. The handler fills them in
    /// as the answer, and this assembly reads them back afterwards.
    /// </summary>
    public class SftpserverGetAttributesEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string Path {get {return _Path;}}
        public int Flags {get {return _Flags;}}
        /// <summary>
        /// Every attribute starts at 0 or null, so a handler that sets only some of them leaves the
        /// rest at those defaults.
        /// </summary>
        public int FileType {
            get { return _FileType; }
            set { _FileType = value; }
        }
        public long FileSize {
            get { return _FileSize; }
            set { _FileSize = value; }
        }
        public string FileOwner {
            get { return _FileOwner; }
            set { _FileOwner = value; }
        }
        public string FileGroup {
            get { return _FileGroup; }
            set { _FileGroup = value; }
        }
        public int FilePermissions {
            get { return _FilePermissions; }
            set { _FilePermissions = value; }
        }
        public long FileATime {
            get { return _FileATime; }
            set { _FileATime = value; }
        }
        public long FileCreateTime {
            get { return _FileCreateTime; }
            set { _FileCreateTime = value; }
        }
        public long FileMTime {
            get { return _FileMTime; }
            set { _FileMTime = value; }
        }
        public int FileAttribBits {
            get { return _FileAttribBits; }
            set { _FileAttribBits = value; }
        }
        public int FileAttribBitsValid {
            get { return _FileAttribBitsValid; }
            set { _FileAttribBitsValid = value; }
        }
        public string OtherAttributes {
            get { return _OtherAttributes; }
            set { _OtherAttributes = value; }
        }
        public int StatusCode {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _Path = null;
        internal int _Flags = 0;
        internal int _FileType = 0;
        internal long _FileSize = 0;
        internal string _FileOwner = null;
        internal string _FileGroup = null;
        internal int _FilePermissions = 0;
        internal long _FileATime = 0;
        internal long _FileCreateTime = 0;
        internal long _FileMTime = 0;
        internal int _FileAttribBits = 0;
        internal int _FileAttribBitsValid = 0;
        internal string _OtherAttributes = null;
        internal int _StatusCode = 0;

        public SftpserverGetAttributesEventArgs() {
        }
    }

    /// <summary>
    /// The handler turns OriginalPath into RealPath. ControlFlags is read-only input from the
    /// request.
    /// </summary>
    public class SftpserverResolvePathEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string OriginalPath {get {return _OriginalPath;}}
        public int ControlFlags {get {return _ControlFlags;}}
        /// <summary>
        /// RealPath starts null. If the handler never sets it, null is what this assembly reads
        /// back.
        /// </summary>
        public string RealPath {
            get { return _RealPath; }
            set { _RealPath = value; }
        }
        public int StatusCode {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _OriginalPath = null;
        internal int _ControlFlags = 0;
        internal string _RealPath = null;
        internal int _StatusCode = 0;

        public SftpserverResolvePathEventArgs() {
        }
    }

    /// <summary>
    /// Gives the attributes the client wants to apply, all read-only. Only StatusCode comes back
    /// from the handler, which is the reverse of GetAttributes.
    /// </summary>
    public class SftpserverSetAttributesEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string Path {get {return _Path;}}
        public int FileType {get {return _FileType;}}
        public long FileSize {get {return _FileSize;}}
        public string FileOwner {get {return _FileOwner;}}
        public string FileGroup {get {return _FileGroup;}}
        public int FilePermissions {get {return _FilePermissions;}}
        public long FileATime {get {return _FileATime;}}
        public long FileCreateTime {get {return _FileCreateTime;}}
        public long FileMTime {get {return _FileMTime;}}
        public int FileAttribBits {get {return _FileAttribBits;}}
        public int FileAttribBitsValid {get {return _FileAttribBitsValid;}}
        public string OtherAttributes {get {return _OtherAttributes;}}
        public int StatusCode {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _Path = null;
        internal int _FileType = 0;
        internal long _FileSize = 0;
        internal string _FileOwner = null;
        internal string _FileGroup = null;
        internal int _FilePermissions = 0;
        internal long _FileATime = 0;
        internal long _FileCreateTime = 0;
        internal long _FileMTime = 0;
        internal int _FileAttribBits = 0;
        internal int _FileAttribBitsValid = 0;
        internal string _OtherAttributes = null;
        internal int _StatusCode = 0;

        public SftpserverSetAttributesEventArgs() {
        }
    }

    /// <summary>
    /// Passes a status message for a connection to the handler. No value is read back.
    /// </summary>
    public class SftpserverSSHStatusEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string Message {get {return _Message;}}

        internal string _ConnectionId = null;
        internal string _Message = null;

        public SftpserverSSHStatusEventArgs() {
        }
    }

    /// <summary>
    /// Raised for each authentication attempt with the user, service, method and its parameter. The
    /// handler's answer goes in Accept, AvailableMethods and HomeDir.
    /// </summary>
    public class SftpserverSSHUserAuthRequestEventArgs : EventArgs {
        internal String Charset = null;

        public string ConnectionId {get {return _ConnectionId;}}
        public string User {get {return _User;}}
        public string Service {get {return _Service;}}
        public string AuthMethod {get {return _AuthMethod;}}
        public string AuthParam {get {return _AuthParam;}}
        /// <summary>
        /// Accept starts false, so an attempt whose handler does not set it hands back false.
        /// </summary>
        public bool Accept {
            get { return _Accept; }
            set { _Accept = value; }
        }
        /// <summary>
        /// AvailableMethods starts null. A handler can set it to change the value this assembly
        /// reads back after the event.
        /// </summary>
        public string AvailableMethods {
            get { return _AvailableMethods; }
            set { _AvailableMethods = value; }
        }
        /// <summary>
        /// HomeDir starts null and is read back after the event, like the other settable properties
        /// here.
        /// </summary>
        public string HomeDir {
            get { return _HomeDir; }
            set { _HomeDir = value; }
        }

        internal string _ConnectionId = null;
        internal string _User = null;
        internal string _Service = null;
        internal string _AuthMethod = null;
        internal string _AuthParam = null;
        internal bool _Accept = false;
        internal string _AvailableMethods = null;
        internal string _HomeDir = null;

        public SftpserverSSHUserAuthRequestEventArgs() {
        }
    }
}
