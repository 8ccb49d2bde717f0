namespace DecoderServiceLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Receives the COM component's event calls and forwards each one to the delegate stored for
    /// it; with no delegate set, the call does nothing and returns normally, so the component never
    /// sees an error.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IServiceObjectEvents_SinkHelper : _IServiceObjectEvents
    {
        /// <summary>
        /// One public delegate slot per event; a slot holds at most one handler reference, so
        /// adding a second handler means combining delegates, and clearing the slot stops
        /// forwarding at once.
        /// </summary>
        public _IServiceObjectEvents_OnProgramExitEventHandler m_OnProgramExitDelegate;
        public _IServiceObjectEvents_OnEnginePackageInfoEventHandler m_OnEnginePackageInfoDelegate;
        public _IServiceObjectEvents_OnEngineCodeInfoEventHandler m_OnEngineCodeInfoDelegate;
        public _IServiceObjectEvents_OnPhPackageInfoEventHandler m_OnPhPackageInfoDelegate;
        public _IServiceObjectEvents_OnPhCodeInfoEventHandler m_OnPhCodeInfoDelegate;
        public _IServiceObjectEvents_OnConveyorImageAvailableEventHandler m_OnConveyorImageAvailableDelegate;
        public _IServiceObjectEvents_OnSymbolImageAvailableEventHandler m_OnSymbolImageAvailableDelegate;
        public _IServiceObjectEvents_OnStatusInformationEventHandler m_OnStatusInformationDelegate;
        public _IServiceObjectEvents_OnImageBufferAcquiredEventHandler m_OnImageBufferAcquiredDelegate;
        public _IServiceObjectEvents_OnSpeedInformationEventHandler m_OnSpeedInformationDelegate;
        public _IServiceObjectEvents_OnStatisticsDataUpdateEventHandler m_OnStatisticsDataUpdateDelegate;
        public _IServiceObjectEvents_OnStatisticsStatusChangeEventHandler m_OnStatisticsStatusChangeDelegate;
        public _IServiceObjectEvents_OnElapsedTimeInformationEventHandler m_OnElapsedTimeInformationDelegate;
        public _IServiceObjectEvents_DoCameraRestoreEventHandler m_DoCameraRestoreDelegate;
        /// <summary>
        /// Connection-point cookie; zero until an advise call stores one, and the same value is
        /// needed later to unadvise this sink.
        /// </summary>
        public int m_dwCookie;

        public void OnProgramExit(int a)
        {
            if (m_OnProgramExitDelegate != null)
            {
                // Whatever exception the handler throws goes back through this call to the COM
                // caller.
                m_OnProgramExitDelegate(a);
                return;
            }
        }

        public void OnEnginePackageInfo(int a, int b, int c, int d, int e, int f, int g, int h, int i, int j, long k, long l)
        {
            if (m_OnEnginePackageInfoDelegate != null)
            {
                m_OnEnginePackageInfoDelegate(a, b, c, d, e, f, g, h, i, j, k, l);
                return;
            }
        }

        /// <summary>
        /// The twenty arguments are passed on unchanged and in the same order; the delegate
        /// signature must keep matching this one position for position.
        /// </summary>
        public void OnEngineCodeInfo(int a, int b, int c, string d, string e, string f, int g, long h, int i, int j, long k, int l, long m, int n, long o, int p, long q, int r, int s, int t)
        {
            if (m_OnEngineCodeInfoDelegate != null)
            {
                m_OnEngineCodeInfoDelegate(a, b, c, d, e, f, g, h, i, j, k, l, m, n, o, p, q, r, s, t);
                return;
            }
        }

        public void OnPhPackageInfo(int a, int b, int c, int d, int e, int f, int g, int h, int i, long j, long k, int l, string m, string n)
        {
            if (m_OnPhPackageInfoDelegate != null)
            {
                m_OnPhPackageInfoDelegate(a, b, c, d, e, f, g, h, i, j, k, l, m, n);
                return;
            }
        }

        /// <summary>
        /// Shares the exact parameter list of OnEngineCodeInfo but goes to its own slot, so a
        /// handler on one never receives the other's notifications.
        /// </summary>
        public void OnPhCodeInfo(int a, int b, int c, string d, string e, string f, int g, long h, int i, int j, long k, int l, long m, int n, long o, int p, long q, int r, int s, int t)
        {
            if (m_OnPhCodeInfoDelegate != null)
            {
                m_OnPhCodeInfoDelegate(a, b, c, d, e, f, g, h, i, j, k, l, m, n, o, p, q, r, s, t);
                return;
            }
        }

        /// <summary>
        /// The two arrays are handed over as received, with no copy or length check, so the handler
        /// sees the caller's arrays and must cope with null or empty ones.
        /// </summary>
        public void OnConveyorImageAvailable(int a, Array b, Array c)
        {
            if (m_OnConveyorImageAvailableDelegate != null)
            {
                m_OnConveyorImageAvailableDelegate(a, b, c);
                return;
            }
        }

        public void OnSymbolImageAvailable(int a, int b, int c, Array d)
        {
            if (m_OnSymbolImageAvailableDelegate != null)
            {
                m_OnSymbolImageAvailableDelegate(a, b, c, d);
                return;
            }
        }

        public void OnStatusInformation(Array a, string b)
        {
            if (m_OnStatusInformationDelegate != null)
            {
                m_OnStatusInformationDelegate(a, b);
                return;
            }
        }

        /// <summary>
        /// Carries no data; a handler learns only that the event happened.
        /// </summary>
        public void OnImageBufferAcquired()
        {
            if (m_OnImageBufferAcquiredDelegate != null)
            {
                m_OnImageBufferAcquiredDelegate();
                return;
            }
        }

        public void OnSpeedInformation(int a, int b, int c)
        {
            if (m_OnSpeedInformationDelegate != null)
            {
                m_OnSpeedInformationDelegate(a, b, c);
                return;
            }
        }

        public void OnStatisticsDataUpdate(Array a, Array b)
        {
            if (m_OnStatisticsDataUpdateDelegate != null)
            {
                m_OnStatisticsDataUpdateDelegate(a, b);
                return;
            }
        }

        public void OnStatisticsStatusChange(string a, string b, string c, string d, string e)
        {
            if (m_OnStatisticsStatusChangeDelegate != null)
            {
                m_OnStatisticsStatusChangeDelegate(a, b, c, d, e);
                return;
            }
        }

        public void OnElapsedTimeInformation(long a)
        {
            if (m_OnElapsedTimeInformationDelegate != null)
            {
                m_OnElapsedTimeInformationDelegate(a);
                return;
            }
        }

        /// <summary>
        /// The only member named as a request rather than a notice, yet with no handler set it is
        /// silently skipped the same as the others.
        /// </summary>
        public void DoCameraRestore(long a)
        {
            if (m_DoCameraRestoreDelegate != null)
            {
                m_DoCameraRestoreDelegate(a);
                return;
            }
        }

        /// <summary>
        /// Internal, so outside the assembly only code in this assembly can create a sink; every
        /// slot starts empty and the cookie starts at zero, meaning not yet connected.
        /// </summary>
        internal _IServiceObjectEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnProgramExitDelegate = null;
            this.m_OnEnginePackageInfoDelegate = null;
            this.m_OnEngineCodeInfoDelegate = null;
            this.m_OnPhPackageInfoDelegate = null;
            this.m_OnPhCodeInfoDelegate = null;
            this.m_OnConveyorImageAvailableDelegate = null;
            this.m_OnSymbolImageAvailableDelegate = null;
            this.m_OnStatusInformationDelegate = null;
            this.m_OnImageBufferAcquiredDelegate = null;
            this.m_OnSpeedInformationDelegate = null;
            this.m_OnStatisticsDataUpdateDelegate = null;
            this.m_OnStatisticsStatusChangeDelegate = null;
            this.m_OnElapsedTimeInformationDelegate = null;
            this.m_DoCameraRestoreDelegate = null;
        }
    }
}
