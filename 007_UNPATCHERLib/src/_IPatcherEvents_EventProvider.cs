/*
 * Bridges a COM connection point to a .NET event. The first handler added looks up the connection
 * point through the container given to the constructor, and each handler gets its own sink advised
 * on that point, with its cookie stored on the sink. A handler is removed by finding its sink
 * through delegate equality and unadvising it with that cookie. When the last handler is removed,
 * the connection point is released. All add and remove work locks on the instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;


namespace UNPATCHERLib

{
    internal sealed partial class _IPatcherEvents_EventProvider : _IPatcherEvents_Event, IDisposable
    {
        public event _IPatcherEvents_OnProgressEventHandler OnProgress
        {
            add
            {
                lock (this)
                {
                    // This lookup runs on the first add, and again after the last handler was
                    // removed, because that removal nulls the connection point.
                    if (null == m_ConnectionPoint)
                        Init();
                    _IPatcherEvents_SinkHelper sinkHelper = new _IPatcherEvents_SinkHelper();
                    int dwCookie;
                    m_ConnectionPoint.Advise(sinkHelper, out dwCookie);
                    // The cookie is stored on the sink because Unadvise in remove needs it.
                    sinkHelper.m_dwCookie = dwCookie;
                    sinkHelper.m_OnProgressDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    int count = null == m_aEventSinkHelpers ? 0 : m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _IPatcherEvents_SinkHelper sinkHelper = (_IPatcherEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != sinkHelper.m_OnProgressDelegate && sinkHelper.m_OnProgressDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);

                            // count was read before RemoveAt, so 1 means the list is now empty.
                            if (1 == count)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // Only the first matching sink is removed, so a handler added twice
                            // needs two removes.
                            break;
                        }
                    }
                }
            }
        }


        public _IPatcherEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (UCOMIConnectionPointContainer)container;
        }


        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }

        private void Init()
        {
            UCOMIConnectionPoint cp = null;
            // FindConnectionPoint uses this IID to choose which outgoing interface's connection
            // point to return.
            Guid tmpGuid = new Guid(0xcb9d14df, 0x3c9d, 0x11d4, 0xae, 0xec, 0x00, 0x60, 0x08, 0xac, 0xc6, 0x8d);
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out cp);
            m_ConnectionPoint = cp;
            m_aEventSinkHelpers = new ArrayList();
        }

        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private UCOMIConnectionPoint m_ConnectionPoint;
    }
}
