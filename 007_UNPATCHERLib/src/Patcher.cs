#pragma warning disable 1591

namespace UNPATCHERLib
{
    /// <summary>
    /// The coclass interface: it carries IPatcher's Guid, so "new Patcher()" creates PatcherClass
    /// and callers see the patcher's methods and its OnProgress event through one type.
    /// </summary>
    [System.Runtime.InteropServices.Guid("CB9D14DD-3C9D-11D4-AEEC-006008ACC68D")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(PatcherClass))]
    [System.Runtime.InteropServices.ComImport()]
    public interface Patcher : IPatcher, _IPatcherEvents_Event
    {
    }
    /// <summary>
    /// The .NET event view of _IPatcherEvents; the runtime hands each add and remove on a patcher
    /// to _IPatcherEvents_EventProvider, which advises sinks on the native connection point.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IPatcherEvents), typeof(_IPatcherEvents_EventProvider))]
    [System.Runtime.InteropServices.TypeLibTypeAttribute((System.Int16)16)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface _IPatcherEvents_Event
    {
        event _IPatcherEvents_OnProgressEventHandler OnProgress;
    }
}
#pragma warning restore 1591
