using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

using Common;
using BusinessObjects;
using LocksmithCore;
using LocksmithBusinessLogic;

namespace TaskManager
{
    /// <summary>
    /// maintains the listener and starts tasks to manage the connected HDAP device data streams.
    /// </summary>
    public sealed class DirectSSLListenerTaskManager : TaskManagerBase, IDisposable
    {

        /// <summary>
        /// Used only when the server configuration failed to initialize. Otherwise the configured
        /// HDAP port is used.
        /// </summary>
        private const int HDAP_CONNECT_PORT_NUMBER_DEFAULT = 3329;

        private static Object syncObject = new Object();
        /// <summary>
        /// Static and shared by every task thread. Register and Unregister keep it current so
        /// DoWork can wait for running connections at shutdown.
        /// </summary>
        private static IList<Thread> threads = new List<Thread>();

        private TcpListener listener = null;

        private X509Certificate serverCertificate;
        private readonly Queue SocketQueue = new Queue();

        /// <summary>
        /// Create the instance of TaskManager
        /// </summary>
        public DirectSSLListenerTaskManager()
        {
            try
            {
                syncObject = new Object();

                GetModulePath(this);

                LocksmithLog.ServiceLogger.Debug("Reading server certificate.");

                // Loaded once here and passed to every task, so tasks outside certificate mode
                // never open a certificate store.
                serverCertificate = new X509Certificate2(LocksmithBusinessLogic.Properties.Resources.servcert, "<SERVER_CERT_PASSWORD>");

                if (BizLogicMgr.Instance.ServerConfigSuccessfullyInitialized)
                {
                    LocksmithLog.ServiceLogger.Debug ("Starting SSL TCP Listener on port " + BizLogicMgr.Instance.ServerConfig.HdapConnectPortNumber);
                    listener = new TcpListener(IPAddress.Any, BizLogicMgr.Instance.ServerConfig.HdapConnectPortNumber);
                }
                else
                {
                    LocksmithLog.ServiceLogger.Debug("Starting SSL TCP Listener on port " + HDAP_CONNECT_PORT_NUMBER_DEFAULT);
                    listener = new TcpListener(IPAddress.Any, HDAP_CONNECT_PORT_NUMBER_DEFAULT);
                }

                // Up to 16 pending connections are queued by the socket before new ones are
                // refused.
                listener.Start(16);

            }
            catch (SocketException exc)
            {
                // These failures set Shutdown, so DoWork's loop exits at once. Any other exception
                // is only logged. The listener may then be null, which makes DoWork shut down on
                // its first pass.
                ProcessExceptionAndShutdown(exc);
            }
            catch (ArgumentNullException exc)
            {
                ProcessExceptionAndShutdown(exc);
            }
            catch (ArgumentOutOfRangeException exc)
            {
                ProcessExceptionAndShutdown(exc);
            }
            catch (System.Security.SecurityException exc)
            {
                ProcessExceptionAndShutdown (exc);
            }
            catch (System.Security.Cryptography.CryptographicException exc)
            {
                ProcessExceptionAndShutdown(exc);
            }
            catch (Exception  exc)
            {
                LocksmithLog.ServiceLogger.Debug("SSL Listener EXCEPTION - just catching: " + exc.ToString());
            }

        }

        /// <summary>
        /// Implements the Dispose method for class.
        /// </summary>
        public void Dispose()
        {
            this.Disconnect();
        }

        ///<summary>
        /// Stop the listener.
        ///</summary>
        public void Disconnect()
        {
            lock (syncObject)
            {
                if (listener != null)
                {
                    // Tell the listener to stop listening.
                    listener.Stop();

                    listener = null;
                }
            }
        }

        /// <summary>
        /// Returns the module's directory including the trailing backslash. If there is no
        /// backslash, LastIndexOf gives -1 and the result is empty. The constructor discards the
        /// value.
        /// </summary>
        public string GetModulePath(object caller)
        {
            Module test = (Module)caller.GetType().Module;

            int lastSlash = test.FullyQualifiedName.LastIndexOf("\\");

            string path = test.FullyQualifiedName.Substring(0, lastSlash + 1);

            return path;
        }

        /// <summary>
        /// number of registered threads.
        /// </summary>
        public static int Count()
        {
            int count = 0;

            lock (syncObject)
            {
                count = threads.Count;
            }

            return count;
        }

        public static void Register(Thread thread)
        {
            lock (syncObject)
            {
                threads.Add(thread);
            }
        }

        public static void Unregister(Thread thread)
        {
            lock (syncObject)
            {
                threads.Remove(thread);
            }
        }


        /// <summary>
        /// Stop will shutdown port listening and allow current 
        /// connections to time out - tasks that are still running 
        /// will wait for responses from the device, there for wait a maximum time for device connection timeout.
        /// </summary>
        public override void ShutdownTask(Guid guid)
        {
            // Only sets the flag. The accept loop notices within about 200 ms. Running connection
            // tasks are not interrupted.
            Shutdown = true;
        }

        /// <summary>
        /// Exception is handled in runner loop as we catch the exceptin and still exit out of run loop.
        /// </summary>
        private void ProcessExceptionAndShutdown(Exception exc)
        {
            LocksmithLog.ServiceLogger.Error(exc.ToString(), exc);
            Shutdown = true;
        }

        /// <summary>
        /// The main taskHandler loop - Listens for incomming connections.  When a connection is received 
        /// establish a new connecton task and queue it to the threadpool.
        /// The Task performs the authentication and data processing tasks.
        /// </summary>
        public override void DoWork()
        {

            Status = TaskStatus.Running;

            // Save which thread is the manager thread so it can be killed if
            //  it does not stop cleanly
            this.TaskManagerThread = Thread.CurrentThread;

            LocksmithLog.ServiceLogger.Debug("DirectSSLListenerTaskManager Started.");

            // Polls Pending instead of blocking in AcceptTcpClient, so Shutdown is checked at
            // least every 200 ms. The accept that follows returns immediately.
            while (!Shutdown)
            {
                try
                {

                    if (listener != null)
                    {
                        if (listener.Pending())
                        {
                            //Listen for client connect - blocking
                            TcpClient client = listener.AcceptTcpClient();

                            LocksmithLog.ServiceLogger.Debug ("DirectSSLListenerTaskManager Connection received - IP: " +
                                            IPAddress.Parse(((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString()) +
                                            " Port: " + ((IPEndPoint)client.Client.RemoteEndPoint).Port.ToString());

                                // A connection accepted after shutdown was requested is not handed
                                // to a task.
                                if (!Shutdown)
                                {
                                    // A new task object per connection, because each task holds
                                    // its own stream state.
                                    DirectSSLListenerTask firstTask = new DirectSSLListenerTask();
                                    ThreadPool.QueueUserWorkItem(firstTask.DoWork,
                                      new DirectSSLListenerTaskInfo(client, serverCertificate));
                                }
                        }
                        else
                        {
                            Thread.Sleep(200);
                        }
                    }
                    else
                    {
                        LocksmithLog.ServiceLogger.Debug("DirectSSLListenerTaskManager SSL Listener is null, shutting down.");
                        Shutdown = true;
                    }
                }
                catch (ObjectDisposedException exc)
                {
                    ProcessExceptionAndShutdown(exc);
                }
                catch (ArgumentNullException exc)
                {
                    ProcessExceptionAndShutdown(exc);
                }
                catch (SocketException exc)
                {
                    ProcessExceptionAndShutdown(exc);
                }
                catch (ApplicationException exc)
                {
                    ProcessExceptionAndShutdown(exc);
                }
                catch (OutOfMemoryException exc)
                {
                    ProcessExceptionAndShutdown(exc);
                }
                catch (InvalidOperationException exc)
                {
                    ProcessExceptionAndShutdown(exc);
                }
                catch (Exception exc)
                {
                    // Exceptions not listed above are logged and the loop keeps accepting.
                    LocksmithLog.ServiceLogger.Debug("DirectSSLListenerTaskManager SSL Listener EXCEPTION - just catching: " + exc.ToString());
                }
            }

            // Waits at most 5 × 1 s for registered tasks. After that, shutdown proceeds even if
            // tasks are still running.
            int retryLoops = 0;

            // Wait for the running threads to complete
            bool isThreadWaiting = true;
            while (isThreadWaiting && retryLoops < 5)
            {
                if (DirectSSLListenerTaskManager.Count() > 0)
                {
                    Thread.Sleep(1000);
                }
                else
                {
                    isThreadWaiting = false;
                }
                retryLoops++;
            }

            // Indicate shutdown
            Status = TaskStatus.Shutdown;

            LocksmithLog.ServiceLogger.Debug ("DirectSSLListenerTaskManager DoWork - shutdown - unregister from Task Manager");
            // Unregistered from the supervisor before the listener is stopped.
            TaskSupervisor.Instance.Unregister(LocksmithManager.HdapConnectionListener);

            // Stop the listener if still running
            this.Disconnect();

            // Indicate stopped
            LocksmithLog.ServiceLogger.Debug("DirectSSLListenerTaskManager Stopped.");
        }

        public override List<TaskInfoVO> GetRunningTasks()
        {
            // Connections are never reported as running tasks.
            return new List<TaskInfoVO>();
        }

        public override void DeleteTask(Guid guid)
        {
            // Connection tasks cannot be deleted individually, so this always throws.
            string error = "Cannot DeleteTask to the direct listener task manager - Guid: " + guid.ToString();
            LocksmithLog.ServiceLogger.Error (error);
            throw new ExceptionInvalidOperation(error);
        }



    }

} //end namespace
