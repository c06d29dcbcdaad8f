/*
 * Runs WaitHandle.WaitAll on a separate worker thread so a caller can wait on many handles through
 * it. WaitAll stores the handles, wakes the worker through the start event, then blocks on the end
 * event. The worker sets that event when its wait finishes, fails or is aborted. Start must be
 * called before WaitAll, and after Exit, Start builds a new thread.
 */
using System;
using System.Threading;

namespace Drarenor.Search
{
    class WaitAllThread
    {
        Thread m_threadWaitAll;
        AutoResetEvent m_StartWaitAllEvent;
        ManualResetEvent m_EndWaitAllEvent;
        bool m_bExit;
        bool m_bStarted;
        WaitHandle[] m_waitHandles;
        bool m_isWorking = false;
        Exception m_error;


        public WaitAllThread()
        {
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
            // Exit aborts the thread, and an aborted thread cannot be started again.
            m_threadWaitAll = new Thread(WaitAllProc);
            m_threadWaitAll.Start();
        }

        public void Stop()
        {
            // Only while the worker is between the start signal and the end of its wait does Stop
            // abort it; otherwise it returns.
            if (!m_isWorking)
            {
                return;
            }
            this.Exit();
        }

        public void Exit()
        {
            // Set before the start signal so a worker woken by it breaks out of its loop instead
            // of waiting again.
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
                    m_isWorking = false;
                    m_StartWaitAllEvent.WaitOne();
                    m_isWorking = true;
                    if (m_bExit)
                    {
                        m_EndWaitAllEvent.Set();
                        break;
                    }

                    // An abort only releases the caller; any other failure is handed to it, and
                    // finally releases it.
                    WaitHandle.WaitAll(m_waitHandles);
                }
                catch (Exception e)
                {
                    // An abort leaves m_error null, so the blocked caller returns without
                    // throwing.
                    if (!(e is ThreadAbortException)) m_error = e;
                }
                finally
                {
                    m_EndWaitAllEvent.Set();
                }
            }
        }

        public void WaitAll(WaitHandle[] waitHandles)
        {
            if (!m_bStarted)
                throw new Exception("Not yet started.");

            m_waitHandles = waitHandles;
            m_error = null;
            // Reset before waking the worker so the caller cannot pass WaitOne on the signal left
            // from the previous call.
            m_EndWaitAllEvent.Reset();
            m_StartWaitAllEvent.Set();
            m_EndWaitAllEvent.WaitOne();
            // The worker's exception is kept as the InnerException.
            if (m_error != null) throw new Exception("WaitAll failed.", m_error);
        }
    }
}
