using System;
using System.Collections.Generic;
using CAManager;
using Common;

namespace AssessmentRemediation
{
  /// <summary>
  /// Class used to handle the subscription to the CA Manager events
  /// for a device static analysis.
  /// </summary>
  static class CaManagerEventManager
  {
    #region Functions

    /// <summary>
    /// Function used to register for CA Manager events
    /// </summary>
    /// <param name="caManagerRequestId">Request id used as the subscribtion id</param>
    /// <param name="callback">Subscribers callback</param>
    public static void RegisterForEvents(Guid caManagerRequestId,CaManagerCallback callback)
    {
      lock (eventSubscribersLock)
      {
        if (!registeredWithCaManager)
        {
          LocksmithLog.ServiceLogger.Debug("CaManagerEventManager RegisterForEvents for Request ID: " + caManagerRequestId);
          // One handler serves every request. The flag keeps it from being attached twice, which
          // would deliver each event twice.
          CaManager.Instance.CaManagerEvent += new EventHandler<CaManagerEventArgs>(CompletionEvent);
          registeredWithCaManager = true;
        }

        // Registering an id that is already present keeps the first callback and drops the new
        // one.
        if (!eventSubscribers.ContainsKey(caManagerRequestId))
        {
          eventSubscribers.Add(caManagerRequestId, callback);
        }
      }
    }

    /// <summary>
    /// Function used to unregister for CaManager events
    /// </summary>
    /// <param name="caManagerRequestId">The Request id used as the subscribtion id</param>
    public static void UnRegisterForEvents(Guid caManagerRequestId)
    {
      lock (eventSubscribersLock)
      {
        if (eventSubscribers.ContainsKey(caManagerRequestId))
        {
          eventSubscribers.Remove(caManagerRequestId);
        }

        // The handler is detached only once the last subscriber is gone, so one request leaving
        // doesn't cut off the others.
        if (eventSubscribers.Count == 0)
        {
          LocksmithLog.ServiceLogger.Debug("CaManagerEventManager UnRegisterForEvents for Request ID: " + caManagerRequestId);
          // A new delegate works for removal because delegates to the same static method compare
          // equal. Removing a handler that isn't attached does nothing.
          CaManager.Instance.CaManagerEvent -= new EventHandler<CaManagerEventArgs>(CompletionEvent);
          registeredWithCaManager = false;
        }
      }
    }

    /// <summary>
    /// Handles a CA Manager event by passing it to the subscriber of its request id.
    /// </summary>
    ///<param name="sender">The requestor</param>
    ///<param name="e">The event args</param>
    private static void CompletionEvent(object sender, CaManagerEventArgs e)
    {
      lock (eventSubscribersLock)
      {
        // Events for ids with no subscriber are ignored.
        if (eventSubscribers.ContainsKey(e.CaManagerRequestId))
        {
          CaManagerCallback callback = eventSubscribers[e.CaManagerRequestId];
          // The callback runs while the lock is held. Register and unregister calls on other
          // threads wait until it returns. The lock is reentrant, so the callback may unregister
          // itself on the same thread.
          callback(e.CaManagerRequestId, e);
          LocksmithLog.ServiceLogger.Debug("CaManagerEventManager calling callback for Request ID: " + e.CaManagerRequestId);
        }
      }
    }

    #endregion

    #region Data Members

    /// <summary>
    /// Dictionary used to store of request ids and eventSubscribers
    /// </summary>
    private static Dictionary<Guid, CaManagerCallback> eventSubscribers = new Dictionary<Guid, CaManagerCallback>();

    /// <summary>
    /// Locking object to sync access the the eventSubscribers
    /// </summary>
    private static Object eventSubscribersLock = new Object();

    /// <summary>
    /// Stores if we are currently registered for events through the event manager
    /// </summary>
    private static bool registeredWithCaManager = false;

    #endregion
  }
}
