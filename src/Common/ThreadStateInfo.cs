using System.Threading;

namespace Common
{
    /// <summary>
    /// Shared state of a set of queued work items: each item calls ThreadsFinishedCheck when done
    /// and the queuing thread waits in WaitForAllThreads until all have.
    /// </summary>
    public class ThreadStateInfo
    {
        private readonly ManualResetEvent allDone = new ManualResetEvent(false);
        private int threadsRemaining;

        public ThreadStateInfo(int numberOfThreads, bool canceled)
        {
            this.threadsRemaining = numberOfThreads;
            this.Canceled = canceled;
            if (numberOfThreads <= 0)
            {
                this.allDone.Set();
            }
        }

        /// <summary>Work items still to run skip their work when this is set.</summary>
        public bool Canceled { get; set; }

        public void ThreadsFinishedCheck()
        {
            if (Interlocked.Decrement(ref this.threadsRemaining) == 0)
            {
                this.allDone.Set();
            }
        }

        public void WaitForAllThreads()
        {
            this.allDone.WaitOne();
        }
    }
}
