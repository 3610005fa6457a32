/*
 * Stand-in for the connection points of the native UNPATCHER Patcher COM object, which cannot run
 * here. It is a connection-point container with one point, for _IPatcherEvents. The point is a
 * real COM object (a vtable built in memory and wrapped by the runtime), so the provider's
 * Marshal.ReleaseComObject works on it as on the native one. The point hands out cookies, keeps
 * the advised sinks and raises OnProgress on each of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UNPATCHERLib;

namespace PatcherStub
{
    public class PatcherEventsContainer : UCOMIConnectionPointContainer
    {
        const int S_OK = 0;
        const int E_NOTIMPL = unchecked((int)0x80004001);
        const int E_NOINTERFACE = unchecked((int)0x80004002);
        const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

        static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
        static readonly Guid IID_IConnectionPoint = new Guid("B196B286-BAB4-101A-B69C-00AA00341D07");
        static readonly Guid IID_IPatcherEvents = typeof(_IPatcherEvents).GUID;

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int QueryInterfaceFn(IntPtr self, ref Guid iid, out IntPtr ppv);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int RefFn(IntPtr self);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int AdviseFn(IntPtr self, IntPtr pUnkSink, out int pdwCookie);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int UnadviseFn(IntPtr self, int dwCookie);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int NotImplFn(IntPtr self, IntPtr arg);

        // The delegates stay referenced here for as long as the vtable points at them.
        readonly Delegate[] vtableMethods;
        // The vtable is never freed, and a runtime wrapper of the point may still call Release through it
        // from its finalizer after this container is unreachable, so every vtable's delegates live on.
        static readonly List<Delegate[]> liveVtables = new List<Delegate[]>();
        readonly IntPtr point;
        // The container's own reference to its point; the rest belong to callers.
        int references = 1;
        int nextCookie = 1;
        readonly SortedDictionary<int, IntPtr> sinks = new SortedDictionary<int, IntPtr>();

        /// <summary>How many times a caller looked the point up.</summary>
        public int FindCount;

        public PatcherEventsContainer()
        {
            NotImplFn notImpl = (self, arg) => E_NOTIMPL;
            // IUnknown (QueryInterface, AddRef, Release), then IConnectionPoint (GetConnectionInterface,
            // GetConnectionPointContainer, Advise, Unadvise, EnumConnections).
            vtableMethods = new Delegate[] {
                new QueryInterfaceFn(QueryInterface), new RefFn(AddRef), new RefFn(Release),
                notImpl, notImpl, new AdviseFn(Advise), new UnadviseFn(Unadvise), notImpl };
            IntPtr vtable = Marshal.AllocHGlobal(IntPtr.Size * vtableMethods.Length);
            for (int i = 0; i < vtableMethods.Length; i++)
                Marshal.WriteIntPtr(vtable, i * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(vtableMethods[i]));
            lock (liveVtables) liveVtables.Add(vtableMethods);
            point = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(point, vtable);
        }

        /// <summary>The cookies of the sinks advised now, in the order they were handed out.</summary>
        public int[] Cookies
        {
            get { lock (sinks) return new List<int>(sinks.Keys).ToArray(); }
        }

        /// <summary>References to the point that callers hold; 0 once they all released it.</summary>
        public int PointReferences
        {
            get { return references - 1; }
        }

        public void FindConnectionPoint(ref Guid riid, out UCOMIConnectionPoint ppCP)
        {
            if (riid != IID_IPatcherEvents)
                throw new COMException("No connection point for " + riid, CONNECT_E_NOCONNECTION);
            FindCount++;
            ppCP = (UCOMIConnectionPoint)Marshal.GetObjectForIUnknown(point);
        }

        public void EnumConnectionPoints(out UCOMIEnumConnectionPoints ppEnum)
        {
            throw new NotImplementedException();
        }

        /// <summary>Calls OnProgress on every advised sink, as the native patcher does while it works.</summary>
        public void RaiseOnProgress(int currentPosition, int maximumPosition)
        {
            List<IntPtr> targets;
            lock (sinks) targets = new List<IntPtr>(sinks.Values);
            foreach (IntPtr sink in targets)
                ((_IPatcherEvents)Marshal.GetObjectForIUnknown(sink)).OnProgress(currentPosition, maximumPosition);
        }

        int QueryInterface(IntPtr self, ref Guid iid, out IntPtr ppv)
        {
            if (iid == IID_IUnknown || iid == IID_IConnectionPoint)
            {
                AddRef(self);
                ppv = self;
                return S_OK;
            }
            ppv = IntPtr.Zero;
            return E_NOINTERFACE;
        }

        int AddRef(IntPtr self)
        {
            return System.Threading.Interlocked.Increment(ref references);
        }

        int Release(IntPtr self)
        {
            return System.Threading.Interlocked.Decrement(ref references);
        }

        int Advise(IntPtr self, IntPtr pUnkSink, out int pdwCookie)
        {
            Marshal.AddRef(pUnkSink);
            lock (sinks)
            {
                pdwCookie = nextCookie++;
                sinks.Add(pdwCookie, pUnkSink);
            }
            return S_OK;
        }

        int Unadvise(IntPtr self, int dwCookie)
        {
            IntPtr sink;
            lock (sinks)
            {
                if (!sinks.TryGetValue(dwCookie, out sink))
                    return CONNECT_E_NOCONNECTION;
                sinks.Remove(dwCookie);
            }
            Marshal.Release(sink);
            return S_OK;
        }
    }
}
