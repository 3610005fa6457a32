/*
 * Declares COM interop types for a patcher object that reports a file signature and creates, tests
 * and applies patches, each step returning a bool. PatcherClass has no managed bodies: the runtime
 * sends its calls to the COM object. Progress comes back through the _IPatcherEvents source
 * interface, and _IPatcherEvents_SinkHelper receives those calls and forwards them to a managed
 * delegate.
 */
#pragma warning disable 1591

namespace UNPATCHERLib
{
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IPatcherEvents_SinkHelper : _IPatcherEvents
    {
        /// <summary>
        /// Target for forwarded progress calls; while null, incoming notifications are ignored.
        /// </summary>
        public _IPatcherEvents_OnProgressEventHandler m_OnProgressDelegate;
        /// <summary>
        /// Set to zero by the constructor. COM connection points use such a cookie to identify an
        /// advised sink.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Runs when the COM object raises progress and passes both positions unchanged to the
        /// delegate, if one is set.
        /// </summary>
        public void OnProgress(int CurrentPosition, int MaximumPosition)
        {
            if (null != m_OnProgressDelegate)
            {
                m_OnProgressDelegate(CurrentPosition, MaximumPosition);
                return;
            }
        }
        /// <summary>
        /// Being internal, only code in this assembly can create a sink.
        /// </summary>
        internal _IPatcherEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnProgressDelegate = null;
        }
    }
    /// <summary>
    /// The DispIdAttribute values 4 to 7 must match the COM object's dispatch IDs for late-bound
    /// calls to reach the right method.
    /// </summary>
    [System.Runtime.InteropServices.Guid("CB9D14DD-3C9D-11D4-AEEC-006008ACC68D")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute((System.Int16)4160)]
    [System.Runtime.InteropServices.ComImport()]
    public interface IPatcher
    {
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetFileSignature();
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        bool CreatePatch();
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        bool TestPatch();
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        bool ApplyPatch();
    }
    /// <summary>
    /// The ComSourceInterfacesAttribute string is null-terminated and names _IPatcherEvents as the
    /// event source.
    /// </summary>
    [System.Runtime.InteropServices.Guid("CB9D14DE-3C9D-11D4-AEEC-006008ACC68D")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute((System.Int16)2)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("UNPATCHERLib._IPatcherEvents\0\0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImport()]
    public class PatcherClass : IPatcher, Patcher, _IPatcherEvents_Event
    {
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetFileSignature();
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual extern bool CreatePatch();
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern bool TestPatch();
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual extern bool ApplyPatch();
        public virtual extern event _IPatcherEvents_OnProgressEventHandler OnProgress;
    }
    /// <summary>
    /// InterfaceType value 2 makes this a dispatch-only interface, so each event arrives through
    /// IDispatch with DispId 1.
    /// </summary>
    [System.Runtime.InteropServices.Guid("CB9D14DF-3C9D-11D4-AEEC-006008ACC68D")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute((System.Int16)4096)]
    [System.Runtime.InteropServices.InterfaceType((System.Int16)2)]
    [System.Runtime.InteropServices.ComImport()]
    public interface _IPatcherEvents
    {
        [System.Runtime.InteropServices.PreserveSig]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnProgress([System.Runtime.InteropServices.InAttribute()] int CurrentPosition, [System.Runtime.InteropServices.InAttribute()] int MaximumPosition);
    }
    /// <summary>
    /// Signature mirrors _IPatcherEvents.OnProgress so the sink can call it directly.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _IPatcherEvents_OnProgressEventHandler([System.Runtime.InteropServices.InAttribute()] int CurrentPosition, [System.Runtime.InteropServices.InAttribute()] int MaximumPosition);
}
#pragma warning restore 1591
