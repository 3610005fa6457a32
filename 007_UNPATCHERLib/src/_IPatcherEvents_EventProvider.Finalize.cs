/*
 * The rest of _IPatcherEvents_EventProvider: the clean-up that Dispose runs. Every sink still
 * advised is unadvised with its cookie, and the connection point is released, as the last remove
 * does.
 */
using System;
using System.Runtime.InteropServices;


namespace UNPATCHERLib

{
    internal sealed partial class _IPatcherEvents_EventProvider
    {
        public void Finalize()
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    return;
                foreach (_IPatcherEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}
