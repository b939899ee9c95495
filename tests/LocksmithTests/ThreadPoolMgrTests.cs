/*
 * Checks that a task put in ThreadPoolMgr's static wait queue is taken off it and run on a pool
 * thread once a manager's DoWork loop runs on its own thread, and that setting Shutdown ends that
 * loop.
 */
using System;
using System.Threading;
using Common;
using TaskManager;
using Xunit;

namespace LocksmithTests
{
    /// <summary>
    /// The thread-pool manager takes the tasks waiting in its queue and runs them on pool threads.
    /// </summary>
    public class ThreadPoolMgrTests
    {
        /// <summary>
        /// A background task that only records where it ran.
        /// </summary>
        public class RecordingTask : BackgroundTask
        {
            /// <summary>
            /// DoWork signals this event so the test can wait for the run with a timeout instead of
            /// polling.
            /// </summary>
            public readonly ManualResetEvent Ran = new ManualResetEvent(false);

            public bool RanOnPoolThread { get; private set; }

            public override void DoWork()
            {
                // Recorded before Ran.Set, so the value is in place when the waiting test wakes.
                this.RanOnPoolThread = Thread.CurrentThread.IsThreadPoolThread;
                this.Ran.Set();
            }
        }

        [Fact]
        public void QueuedTaskIsTakenOffTheQueueAndRunOnAPoolThread()
        {
            RecordingTask task = new RecordingTask { ID = Guid.NewGuid(), Name = "queued background task" };
            ThreadPoolMgr.AddTaskToWaitQueue(task);
            Assert.True(ThreadPoolMgr.TasksInQuery.ContainsKey(task.ID));

            ThreadPoolMgr manager = new ThreadPoolMgr();
            Thread managerThread = new Thread(manager.DoWork);
            managerThread.Start();
            try
            {
                // The 10-second bound fails the test rather than hanging if the task is never run.
                Assert.True(task.Ran.WaitOne(10000));
                Assert.True(task.RanOnPoolThread);
                Assert.False(ThreadPoolMgr.TasksInQuery.ContainsKey(task.ID));
                Assert.Equal(TaskStatus.Running, manager.Status);
            }
            finally
            {
                // Stopping in finally ends the manager thread even when an assertion above fails.
                manager.Shutdown = true;
                Assert.True(managerThread.Join(10000));
            }
            Assert.Equal(TaskStatus.Shutdown, manager.Status);
        }
    }
}
