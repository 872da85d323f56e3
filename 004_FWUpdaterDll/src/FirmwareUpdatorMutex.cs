/*
 * Serializes work through one named system mutex. Acquire blocks, polling every 10 ms, until this
 * thread creates the mutex with initial ownership; Release gives it up and disposes it.
 */
using System.Threading;

namespace FWUpdaterDll
{
    public class FirmwareUpdatorMutex
    {
        public static Mutex mutex = null;
        private const string mutexName = "PELRAVELMonitorMacroKeyDetectorRunningFlag";
        public static void Acquire()
        {
            bool acquired;
            while(true)
            {
                try
                {
                    // acquired is true only when the calling thread is granted initial ownership.
                    // Otherwise the handle is disposed and the loop retries, so Acquire never
                    // returns without ownership.
                    mutex = new Mutex(true, mutexName, out acquired);
                    if(acquired)
                    {
                        break;
                    }
                    mutex.Dispose();
                }
                catch
                {
                }
                Thread.Sleep(10);
            }
        }
        public static void Release()
        {
            if(mutex != null)
            {
                try
                {
                    // ReleaseMutex must run on the thread that called Acquire. From another thread
                    // it throws, and the empty catch then skips the Dispose.
                    mutex.ReleaseMutex();
                    mutex.Dispose();
                }
                catch
                {
                }
            }
        }
    }
}
