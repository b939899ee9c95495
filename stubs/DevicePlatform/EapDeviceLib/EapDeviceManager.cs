// Stand-in for the device-communication platform: the device manager that carries out requests.
// Each request is answered on a thread-pool thread, one device after the other, from the device
// file (see DeviceFile): every device's answer is raised on the request and as
// DeviceRequestCompleted, then the request's completion and ClientRequestCompleted. No connection
// to any device is ever opened.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using McoCommonLib.MCObjectModel;
using McoTranslation.Message;

namespace EapDeviceLib
{
    public sealed class EapDeviceManager
    {
        private static readonly EapDeviceManager instance = new EapDeviceManager();

        // Requests started and not yet cleared, with whether they were cancelled.
        private readonly ConcurrentDictionary<Guid, bool> requests = new ConcurrentDictionary<Guid, bool>();

        private EapDeviceManager()
        {
        }

        public event EventHandler<ClientRequestCompletedEventArgs> ClientRequestCompleted;

        public event EventHandler<DeviceRequestCompletedEventArgs> DeviceRequestCompleted;

        public static EapDeviceManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The stand-in keeps no separate device data set; this is the stand-in's own version.
        /// </summary>
        public string XmlDataVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public string DllEngineVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// Devices of the request that have not answered yet are skipped; the completion is still
        /// raised.
        /// </summary>
        public void CancelRequest(Guid requestId)
        {
            this.requests[requestId] = true;
        }

        /// <summary>
        /// Forgets what the manager keeps about a request.
        /// </summary>
        public void ClearRequestedClientData(Guid requestId)
        {
            bool cancelled;
            this.requests.TryRemove(requestId, out cancelled);
        }

        internal Task Run(McoDevicesRequest request, List<DeviceInformation> devices, List<Mco> mcos)
        {
            // Checked here so that a missing or broken file is reported to the caller at once.
            DeviceFile.Check();
            this.requests[request.Id] = false;

            return Task.Run(() =>
            {
                try
                {
                    foreach (DeviceInformation device in devices)
                    {
                        bool cancelled;
                        if (this.requests.TryGetValue(request.Id, out cancelled) && cancelled)
                        {
                            break;
                        }

                        McoDeviceResponse response = SimulatedDevice.Answer(device, mcos);
                        McoDeviceResponseEventArgs e = new McoDeviceResponseEventArgs(request.Id, new McoDeviceRequest(device), response);
                        request.OnDeviceResponse(e);
                        this.DeviceRequestCompleted?.Invoke(this, new DeviceRequestCompletedEventArgs(request.Id, e.DeviceRequestId));
                    }
                }
                finally
                {
                    request.OnCompleted(new McoDevicesRequestCompletedEventArgs(request.Id));
                    this.ClientRequestCompleted?.Invoke(this, new ClientRequestCompletedEventArgs(request.Id));
                }
            });
        }
    }
}
