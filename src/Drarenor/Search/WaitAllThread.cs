using System;
using System.Threading;

namespace Drarenor.Search
{
    /// <summary>
    /// Runs WaitHandle.WaitAll on a worker thread while the caller blocks on an event, one request
    /// at a time.
    /// </summary>
    class WaitAllThread
    {
        Thread m_threadWaitAll;
        AutoResetEvent m_StartWaitAllEvent;
        ManualResetEvent m_EndWaitAllEvent;
        bool m_bExit;
        bool m_bStarted;
        WaitHandle[] m_waitHandles;
        bool m_isWorking = false;


        public WaitAllThread()
        {
            // Starts signaled so nothing blocks before the first request.
            m_EndWaitAllEvent = new ManualResetEvent(true);
            m_StartWaitAllEvent = new AutoResetEvent(false);
            m_threadWaitAll = new Thread(WaitAllProc);
            m_bExit = false;
            m_waitHandles = null;
        }

        public void Start()
        {
            if (m_bStarted)
                return;

            m_bExit = false;
            m_bStarted = true;
            m_StartWaitAllEvent.Reset();
            m_threadWaitAll.Start();
        }

        public void Stop()
        {
            if (!m_isWorking)
            {
                return;
            }
            this.Exit();
        }

        public void Exit()
        {
            m_bExit = true;
            m_bStarted = false;
            m_threadWaitAll.Abort();
            m_StartWaitAllEvent.Set();
        }

        private void WaitAllProc()
        {
            while (true)
            {
                try
                {
                    // False only while idle, so Stop does nothing when no request is in progress.
                    m_isWorking = false;
                    m_StartWaitAllEvent.WaitOne();
                    m_isWorking = true;
                    if (m_bExit)
                    {
                        m_EndWaitAllEvent.Set();
                        break;
                    }

                    // Any exception here, including an abort, is swallowed; finally still releases
                    // the caller.
                    WaitHandle.WaitAll(m_waitHandles);
                }
                catch (Exception)
                {
                }
                finally
                {
                    m_EndWaitAllEvent.Set();
                }
            }
        }

        public void WaitAll(WaitHandle[] waitHandles)
        {
            // Start must be called first, or the request would never be picked up.
            if (!m_bStarted)
                throw new Exception("Not yet started.");

            m_waitHandles = waitHandles;
            // Reset before signaling the worker, or the caller could return at once on a stale
            // signal.
            m_EndWaitAllEvent.Reset();
            m_StartWaitAllEvent.Set();
            m_EndWaitAllEvent.WaitOne();
        }
    }
}
