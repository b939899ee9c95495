/*
 * Routes completion events from the shared EAP device manager to callbacks keyed by request Guid.
 * The first registration attaches this class's two handlers to EapDeviceManager.Instance, and
 * removing the last subscriber detaches them, so the handlers stay attached only while some
 * request is waiting. Each client or device completion is wrapped in an EventInformation, reduced
 * to a request ID and a data ID, and passed to the matching callback under the lock that guards
 * the subscriber table. Events whose request ID has no subscriber are dropped.
 */
using System;
using System.Collections.Generic;
using Common;
using EapDeviceLib;

namespace AssessmentRemediation
{
    /// <summary>
    /// Holds information about all events.
    /// </summary>
    internal class EventInformation
    {
        /// <summary>
        /// Held as the base EventArgs; the EventType must match the concrete argument type, because
        /// ProcessEapEvent casts on the tag alone.
        /// </summary>
        private EventArgs eventArgs;
        private EventType eventType;

        public EventInformation(EventArgs eventArgs, EventType eventType)
        {
            this.eventArgs = eventArgs;
            this.eventType = eventType;
        }

        public EventArgs EventArgs => this.eventArgs;

        public EventType EventType => this.eventType;
    }

    internal static class EapEventManager
    {
        /// <summary>
        /// One callback per request ID, so the first callback registered for an ID is the one that
        /// receives its completions.
        /// </summary>
        private static Dictionary<Guid, EapEventCallback> eventSubscribers;
        private static object eventSubscribersLock;

        private static bool registeredWithEap;

        static EapEventManager()
        {
            eventSubscribers = new Dictionary<Guid, EapEventCallback>();
            eventSubscribersLock = new object();
            registeredWithEap = false;
        }

        /// <summary>
        /// Register for Eap events.
        /// </summary>
        public static void RegisterForEvents(Guid EapRequestId, EapEventCallback callback)
        {
            lock (eventSubscribersLock)
            {
                LocksmithLog.ServiceLogger.Debug("EapEventManager RegisterForEvents for Request ID: " + EapRequestId);
                // Attach only when not already attached; attaching a second time would make the
                // device manager invoke each handler twice per event.
                if (!registeredWithEap)
                {
                    EapDeviceManager.Instance.ClientRequestCompleted += ClientRequestCompleted;
                    EapDeviceManager.Instance.DeviceRequestCompleted += DeviceRequestCompleted;
                    registeredWithEap = true;
                }

                // A duplicate ID keeps the existing callback and the new one is discarded without
                // error.
                if (!eventSubscribers.ContainsKey(EapRequestId))
                {
                    LocksmithLog.ServiceLogger.Debug("EapEventManager added to subscribers Request ID: " + EapRequestId);
                    eventSubscribers.Add(EapRequestId, callback);
                }
            }
        }

        /// <summary>
        /// UnRegister for previous received events.
        /// </summary>
        public static void UnRegisterForEvents(Guid EapRequestId)
        {
            lock (eventSubscribersLock)
            {
                LocksmithLog.ServiceLogger.Debug("EapEventManager UnRegisterForEvents for Request ID: " + EapRequestId);
                if (eventSubscribers.ContainsKey(EapRequestId))
                {
                    LocksmithLog.ServiceLogger.Debug("EapEventManager remove from subscripers for Request ID: " + EapRequestId);
                    eventSubscribers.Remove(EapRequestId);
                }

                // This detach pairs with the attach in RegisterForEvents; it also runs when the
                // given ID was never registered, as long as the table is empty.
                if (eventSubscribers.Count == 0)
                {
                    EapDeviceManager.Instance.ClientRequestCompleted -= ClientRequestCompleted;
                    EapDeviceManager.Instance.DeviceRequestCompleted -= DeviceRequestCompleted;
                    registeredWithEap = false;
                }
            }
        }

        private static void ClientRequestCompleted(object sender, ClientRequestCompletedEventArgs e)
        {
            LocksmithLog.ServiceLogger.Debug("EapEventManager Received ClientRequestCompleted for Request ID: " + e.RequestId);
            EventInformation eventInfo = new EventInformation(e, EventType.EAPRequestDone);

            ProcessEapEvent(eventInfo);
        }


        private static void DeviceRequestCompleted(object sender, DeviceRequestCompletedEventArgs e)
        {
            LocksmithLog.ServiceLogger.Debug("EapEventManager Received DeviceRequestCompletedEventArgs for Request ID: " + e.ClientRequestId);
            EventInformation eventInfo = new EventInformation(e, EventType.EAPDeviceDone);

            ProcessEapEvent(eventInfo);
        }


        /// <summary>
        /// Handle the incoming EAP events.
        /// </summary>
        private static void ProcessEapEvent(EventInformation eventInfo)
        {
            Guid requestId, eapDataId;

            // Device completions carry the client request ID, which selects the subscriber, and
            // the device request ID, passed on as the data ID; client completions use their one
            // request ID for both.
            if (eventInfo.EventType == EventType.EAPDeviceDone)
            {
                DeviceRequestCompletedEventArgs deviceEventArgs = (DeviceRequestCompletedEventArgs)eventInfo.EventArgs;
                requestId = deviceEventArgs.ClientRequestId;
                eapDataId = deviceEventArgs.DeviceRequestId;
            }
            else
            {
                ClientRequestCompletedEventArgs clientEventArgs = (ClientRequestCompletedEventArgs)eventInfo.EventArgs;
                requestId = clientEventArgs.RequestId;
                eapDataId = clientEventArgs.RequestId;
            }


            // The callback runs while the lock is held, so registrations from other threads wait
            // until it returns; C# locks are reentrant, so the callback may register or unregister
            // on its own thread.
            lock (eventSubscribersLock)
            {
                if (eventSubscribers.ContainsKey(requestId))
                {
                    EapEventCallback callback = eventSubscribers[requestId];
                    callback(eapDataId, eventInfo.EventType);
                    LocksmithLog.ServiceLogger.Debug("EapEventManager calling callback for Request ID: " + requestId + " eapDataID: " + eapDataId);
                }
            }
        }
    }
}
