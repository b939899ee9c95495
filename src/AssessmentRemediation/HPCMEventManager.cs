/*
 * Routes completion events from the single HPCMService event to per-request callbacks keyed by
 * client request id. The handler is attached on the first registration and detached once the
 * dictionary becomes empty on unregistration. The dictionary, the attached flag and callback
 * invocation are all guarded by one lock.
 */
using HP.HPCM;
using System;
using System.Collections.Generic;
using static Common.LocksmithLog;
using HP.HPCM;

namespace AssessmentRemediation
{
    internal static class HPCMEventManager
    {
        /// <summary>
        /// Holds one callback per request id; registering an id a second time keeps the first
        /// callback and ignores the new one.
        /// </summary>
        private static Dictionary<Guid, HPCMCallback> eventSubscribers = new Dictionary<Guid, HPCMCallback>();
        private static object eventSubscribersLock = new object();
        private static bool registeredWithHpcmManager = false;

        public static void RegisterForEvents(Guid hpcmRequestId, HPCMCallback callback)
        {
            lock (eventSubscribersLock)
            {
                if (!registeredWithHpcmManager)
                {
                    ServiceLogger.Debug("HPCMEventManager RegisterForEvents for Request ID: " + hpcmRequestId);
                    HPCMService.Instance.HPCMEvent += CompletionEvent;
                    registeredWithHpcmManager = true;
                }
                if (!eventSubscribers.ContainsKey(hpcmRequestId))
                {
                    eventSubscribers.Add(hpcmRequestId, callback);
                }
            }
        }

        public static void UnRegisterForEvents(Guid hpcmRequestId)
        {
            lock (eventSubscribersLock)
            {
                if (eventSubscribers.ContainsKey(hpcmRequestId))
                {
                    eventSubscribers.Remove(hpcmRequestId);
                }
                // Checked even when the id was not registered, so unregistering any id while the
                // dictionary is empty detaches the handler.
                if (eventSubscribers.Count == 0)
                {
                    ServiceLogger.Debug("HPCMEventManager UnRegisterForEvents for Request ID: " + hpcmRequestId);
                    HPCMService.Instance.HPCMEvent -= CompletionEvent;
                    registeredWithHpcmManager = false;
                }
            }
        }

        /// <summary>
        /// Events for ids with no subscriber are dropped. The callback runs while the lock is held;
        /// because C# locks are reentrant, a callback can unregister its own id from the same
        /// thread.
        /// </summary>
        private static void CompletionEvent(object sender, HPCMResultEventArgs e)
        {
            lock (eventSubscribersLock)
            {
                if (eventSubscribers.ContainsKey(e.ClientRequestId))
                {
                    HPCMCallback subscriber = eventSubscribers[e.ClientRequestId];
                    subscriber(e.ClientRequestId, e);
                    ServiceLogger.Debug("HPCMEventManager calling callback for Request ID: " + e.ClientRequestId);
                }
            }
        }
    }
}
