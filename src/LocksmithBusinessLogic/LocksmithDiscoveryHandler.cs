namespace LocksmithBusinessLogic
{
    using System;
    using Common;
    using HP.IndependentDiscovery;
    using System.Threading;
    /// <summary>
    /// DiscoveryEventArgs
    /// </summary>
    public class DiscoveryEventArgs : EventArgs
    {
        /// <summary>
        /// result
        /// </summary>
        public string Result;

        /// <summary>
        /// totalDevices
        /// </summary>
        public int TotalDiscoveredDevices;
    }

    /// <summary>
    /// LocksmithDiscoveryObject
    /// </summary>
    public class LocksmithDiscoveryObject : IDiscoveryObject
    {
        /// <summary>
        /// CompletedHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void CompletedHandler(object sender, EventArgs e);

        /// <summary>
        /// resultProcessLock
        /// </summary>
        private readonly object LockObject = new object();

        /// <summary>
        /// event to wait to be triggered for completion of result process before calling Assess, defaulted to be false(unset) 
        /// </summary>
        private readonly AutoResetEvent processingCompletion;

        /// <summary>
        /// counter for number of devices
        /// </summary>
        private int currentCount;

        /// <summary>
        /// total count of devices
        /// </summary>
        private int totalDeviceCount;

        /// <summary>
        /// taskID
        /// </summary>
        private Guid taskID = Guid.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocksmithDiscoveryObject"/> class.
        /// </summary>
        public LocksmithDiscoveryObject()
        {
            // Starts unset so DiscoveryComplete blocks until the count matches; AutoResetEvent
            // releases one waiter and then resets itself.
            this.processingCompletion = new AutoResetEvent(false);
            this.currentCount = 0;
            this.totalDeviceCount = 0;
        }

        /// <summary>
        /// DiscoveryCompleted
        /// </summary>
        public event CompletedHandler DiscoveryCompleted;

        /// <summary>
        /// DiscoveryUpdate
        /// </summary>
        public event CompletedHandler DiscoveryUpdate;

        /// <summary>
        /// Gets or sets the task ID
        /// </summary>
        public Guid TaskID
        {
            get { return this.taskID; }
            set { this.taskID = value; }
        }

        /// <summary>
        /// HP.IndependentDiscovery.IDiscoveryObject.DiscoveryComplete
        /// </summary>
        /// <param name="discoveryId"></param>
        /// <param name="result"></param>
        /// <param name="totalCount"></param>
        public void DiscoveryComplete(Guid discoveryId, HP.IndependentDiscovery.DiscoveryResult result, int totalCount)
        {
            LocksmithLog.ServiceLogger.Debug("LocksmithDiscoveryObject - Discovery Complete for " + this.taskID);

            DiscoveryEventArgs e = new DiscoveryEventArgs()
            {
                Result = (result == DiscoveryResult.Success) ? "Done" : "Failed",
                TotalDiscoveredDevices = totalCount
            };
            // Stored before the wait so that UpdateDeviceListCount has the target to compare
            // against.
            this.totalDeviceCount = totalCount;
            // With zero devices nothing would ever signal, so skipping the wait keeps an empty
            // discovery from stalling for the full timeout.
            if (totalCount > 0)
            {
                // Waits up to 10000 ms for the processed count to reach the total. On timeout the
                // completion event is still raised, so listeners may hear of completion before
                // every device is counted.
                this.processingCompletion.WaitOne(10000, true);
            }
            
            // The sender passed to handlers is the task ID, not this object.
            DiscoveryCompleted(this.TaskID, e);
        }

        /// <summary>
        /// HP.IndependentDiscovery.IDiscoveryObject.NodesDiscovered
        /// </summary>
        /// <param name="ticketCollection"></param>
        public void NodesDiscovered(HP.IndependentDiscovery.PrinterIdentificationTicketCollection ticketCollection)
        {
            // Null or empty batches raise no update.
            if (ticketCollection == null || ticketCollection.Count == 0)
            {
                return;
            }

            // The sender is the ticket collection itself, so handlers read the discovered devices
            // from sender.
            DiscoveryUpdate(ticketCollection, EventArgs.Empty);
        }

        /// <summary>
        /// Updates the count of processed devices and signals when all are processed
        /// </summary>
        /// <param name="count">Device updated count</param>
        private void UpdateDeviceListCount(int count)
        {
            try
            {
                System.Threading.Monitor.Enter(this.LockObject);

                if (count <= int.MaxValue)
                {
                    this.currentCount += count;
                }

                // Signals only when the running count lands exactly on the total; a count that
                // passes it without matching never releases the wait.
                if (this.currentCount == this.totalDeviceCount)
                {
                    this.processingCompletion.Set();
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this.LockObject);
            }
        }
    }
}
