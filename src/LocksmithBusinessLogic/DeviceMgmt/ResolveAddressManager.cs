using Common;
using LocksmithCore;
using Microsoft.Practices.Unity.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LocksmithBusinessLogic.DeviceMgmt
{
    /// <summary>
    /// Resolves each address on the thread pool and blocks until all work items report in, updating
    /// the same AddressDetails objects in place.
    /// </summary>
    public class ResolveAddressManager : IResolveAddress
    {
        private const int minThreadCountMultiplier = 20;
        private int minThreadCountToRestore;
        private int minIOThreads;
        private int totalNumThreadsQueued;
        private ThreadStateInfo threadStateInfo;

        public List<AddressDetails> ResolveAddresses(List<AddressDetails> addressesToResolve)
        {
            Guard.ArgumentNotNull(addressesToResolve, "addressesToResolve");
            // Null entries are rejected up front because every item is handed to a worker that
            // dereferences it.
            if (addressesToResolve.Any(addressToResolve => addressToResolve == null))
            {
                throw new ArgumentNullException("Null object in addressesToResolve.");
            }

            return Resolve(addressesToResolve);
        }

        private List<AddressDetails> Resolve(List<AddressDetails> addressDetails)
        {
            // An empty list returns at once without touching thread pool settings.
            if (addressDetails.Count > 0)
            {
                // Save this for later when setting thread count
                this.totalNumThreadsQueued = addressDetails.Count;

                // Create ThreadStateInfo object with the needed stuff inside
                this.threadStateInfo = new ThreadStateInfo(totalNumThreadsQueued, false);

                // Remember the current ThreadPool minimums so they can be restored
                ThreadPool.GetMinThreads(out this.minThreadCountToRestore, out this.minIOThreads);

                // Need to first set the MinThread count so that it doesn't cap at 16
                this.CalculateAndSetMinThreadCount(totalNumThreadsQueued);


                // Each work item gets its own resolver but all share one ThreadStateInfo, which
                // counts completions and carries the cancel flag.
                ResolveAddressThreaded theResolver = null;
                // Create the threads to run.
                foreach (AddressDetails theAddressDetail in addressDetails)
                {
                    theResolver = new ResolveAddressThreaded(theAddressDetail);
                    ThreadPool.QueueUserWorkItem(new WaitCallback(theResolver.CallbackResolveObject), this.threadStateInfo);
                }

                // Wait for the threads to finish (or timeout)
                this.threadStateInfo.WaitForAllThreads();

                // Restore the old ThreadPool minThread count
                this.SetMinThreadCount(this.minThreadCountToRestore);
            }
            // The returned list is the input list; results are written into its elements.
            return addressDetails;
        }

        /// <summary>
        /// Raises the pool minimum to one thread per five addresses, capped at 20 per core. For
        /// example 400 addresses on 4 cores gives 80; 1000 addresses gives 200, capped to 80.
        /// </summary>
        private bool CalculateAndSetMinThreadCount(int addressListCount)
        {
            // Based on the amount of devices we are queueing, set the minThreadCount
            int calculatedMinWorkerThreads = addressListCount / 5;

            int calculatedThreadsCap = Environment.ProcessorCount * minThreadCountMultiplier;

            // Small lists give a value below the core count, which SetMinThreadCount then ignores.
            if (calculatedMinWorkerThreads > calculatedThreadsCap)
            {
                calculatedMinWorkerThreads = calculatedThreadsCap;
            }

            return SetMinThreadCount(calculatedMinWorkerThreads);
        }

        /// <summary>
        /// Returns false without changing anything when the value is below the core count; the IO
        /// minimum saved earlier is kept unchanged.
        /// </summary>
        private bool SetMinThreadCount(int minThreadCountToSet)
        {
            bool isSuccess = false;

            // Can't allow it to drop less than the core count
            if (minThreadCountToSet < Environment.ProcessorCount)
            {
                return false;
            }

            // Need to first set the MinThread count so that it doesn't cap at 16
            if (ThreadPool.SetMinThreads(minThreadCountToSet, this.minIOThreads))
            {
                isSuccess = true;
            }

            return isSuccess;
        }
    }
}
