/*
 * Routes completion events raised by McoDevicesRequest objects to a callback registered for each
 * request ID. RegisterForEvents attaches two static handlers to a request's per-device and
 * whole-request events, and stores the request and callback in a static dictionary keyed by the
 * request's Id. Each handler wraps its event args with an McoEventType in McoEventInformation.
 * ProcessMcoEapEvent takes the request ID from those args according to the type and calls the
 * matching callback. Events whose ID has no entry are logged nowhere and dropped, and
 * McoEapResponse bundles an ID, request and event information for callers.
 */
using Common;
using McoTranslation.Message;
using System;
using System.Collections.Generic;

namespace AssessmentRemediation
{
    /// <summary>
    /// The EventType tag decides which concrete args class ProcessMcoEapEvent casts EventArgs to,
    /// so the two must be created together as the handlers below do; a mismatched pair would throw
    /// InvalidCastException.
    /// </summary>
    internal class McoEventInformation
    {
        private EventArgs eventArgs;
        private McoEventType eventType;

        public McoEventInformation(EventArgs eventArgs, McoEventType eventType)
        {
            this.eventArgs = eventArgs;
            this.eventType = eventType;
        }

        public EventArgs EventArgs
        {
            get { return this.eventArgs; }
        }

        public McoEventType EventType
        {
            get { return this.eventType; }
        }
    }

    internal static class McoEapEventManager
    {
        /// <summary>
        /// One entry per request Id, holding the request itself and its callback; the dictionary is
        /// static and shared across threads, so every read or write goes through
        /// eventSubscribersLock.
        /// </summary>
        private static Dictionary<Guid, Tuple<McoDevicesRequest, McoEapEventCallback>> eventSubscribers = new Dictionary<Guid, Tuple<McoDevicesRequest, McoEapEventCallback>>();
        private static object eventSubscribersLock = new object();

        public static void RegisterForEvents(McoDevicesRequest request, McoEapEventCallback callback)
        {
            lock (eventSubscribersLock)
            {
                LocksmithLog.ServiceLogger.Debug("McoEapEventManager RegisterForMcoRequestEvents for Request ID: " + request.Id);
                request.McoDeviceResponseNotification += McoDeviceRequestCompleted;
                request.McoDevicesRequestCompleted += McoRequestCompleted;

                // A second registration with the same Id leaves the first callback in place, while
                // the two handlers above are attached again on each call.
                if (!eventSubscribers.ContainsKey(request.Id))
                {
                    LocksmithLog.ServiceLogger.Debug("EapEventManager added to subscribers Request ID: " + request.Id);
                    eventSubscribers.Add(request.Id, Tuple.Create(request, callback));
                }
            }
        }

        public static void UnregisterFromEvents(McoDevicesRequest request)
        {
            lock (eventSubscribersLock)
            {
                LocksmithLog.ServiceLogger.Debug("EapEventManager UnRegisterForEvents for Request ID: " + request.Id);

                if (eventSubscribers.ContainsKey(request.Id))
                {
                    LocksmithLog.ServiceLogger.Debug("EapEventManager remove from subscripers for Request ID: " + request.Id);
                    eventSubscribers.Remove(request.Id);
                }

                // Handlers are detached only from the request passed in, and only when no
                // subscriber of any request is left after the removal.
                if (eventSubscribers.Count == 0)
                {
                    request.McoDeviceResponseNotification -= McoDeviceRequestCompleted;
                    request.McoDevicesRequestCompleted -= McoRequestCompleted;
                }
            }
        }

        private static void McoRequestCompleted(
            object sender,
            McoDevicesRequestCompletedEventArgs e)
        {
            LocksmithLog.ServiceLogger.Debug("EapEventManager Received ClientRequestCompleted for Request ID: " + e.RequestId);
            McoEventInformation eventInfo = new McoEventInformation(e, McoEventType.McoRequestDone);
            ProcessMcoEapEvent(eventInfo);
        }

        private static void McoDeviceRequestCompleted(
            object sender,
            McoDeviceResponseEventArgs e)
        {
            LocksmithLog.ServiceLogger.Debug("McoEapEventManager Received DeviceRequestCompleted for Request ID: " + e.DeviceRequestId);
            McoEventInformation eventInfo = new McoEventInformation(e, McoEventType.McoDeviceDone);
            ProcessMcoEapEvent(eventInfo);
        }

        /// <summary>
        /// Device-level events carry the parent's ClientRequestId and whole-request events carry
        /// RequestId, so both kinds resolve to the same dictionary key that RegisterForEvents
        /// stored from request.Id.
        /// </summary>
        private static void ProcessMcoEapEvent(McoEventInformation eventInfo)
        {
            Guid clientRequestId;
            if (eventInfo.EventType == McoEventType.McoDeviceDone)
            {
                McoDeviceResponseEventArgs eventArgs = (McoDeviceResponseEventArgs)eventInfo.EventArgs;
                clientRequestId = eventArgs.ClientRequestId;
            }
            else
            {
                McoDevicesRequestCompletedEventArgs eventArgs = (McoDevicesRequestCompletedEventArgs)eventInfo.EventArgs;
                clientRequestId = eventArgs.RequestId;
            }

            // The callback runs while the lock is held, so other threads registering,
            // unregistering or delivering events wait until it returns; the lock is re-entrant for
            // the same thread.
            lock (eventSubscribersLock)
            {
                if (eventSubscribers.ContainsKey(clientRequestId))
                {
                    McoEapEventCallback callback = eventSubscribers[clientRequestId].Item2;
                    callback(clientRequestId, eventSubscribers[clientRequestId].Item1, eventInfo);
                    LocksmithLog.ServiceLogger.Debug("McoEapEventManager calling callback for Request ID: " + clientRequestId);
                }
            }
        }
    }

    internal class McoEapResponse
    {
        private Guid guid;
        private McoEventInformation eventInfo;
        private McoDevicesRequest request;

        public McoEapResponse(Guid g, McoDevicesRequest r, McoEventInformation e)
        {
            guid = g;
            request = r;
            eventInfo = e;
        }

        public Guid Guid
        {
            get { return this.guid; }
        }

        public McoEventInformation EventInfo
        {
            get { return this.eventInfo; }
        }

        public McoDevicesRequest Request
        {
            get { return this.request; }
        }
    }
}
