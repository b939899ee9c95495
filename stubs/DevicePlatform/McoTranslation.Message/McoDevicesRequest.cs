// Stand-in for the device-communication platform: a request to read or write MCOs on a list of
// devices. GetResponseAsync hands it to the device manager, which answers from the device file on
// a thread-pool thread: one McoDeviceResponseNotification per device, then
// McoDevicesRequestCompleted.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EapDeviceLib;
using McoCommonLib.MCObjectModel;

namespace McoTranslation.Message
{
    public class McoDevicesRequest
    {
        private readonly List<Mco> mcos = new List<Mco>();
        private readonly List<DeviceInformation> devices = new List<DeviceInformation>();

        public McoDevicesRequest()
        {
            this.Id = Guid.NewGuid();
        }

        public event EventHandler<McoDeviceResponseEventArgs> McoDeviceResponseNotification;

        public event EventHandler<McoDevicesRequestCompletedEventArgs> McoDevicesRequestCompleted;

        public Guid Id { get; private set; }

        public IEnumerable<Mco> Mcos
        {
            get { return this.mcos; }
        }

        public IEnumerable<DeviceInformation> Devices
        {
            get { return this.devices; }
        }

        public RequestOptions Options { get; set; }

        public void AddMco(Mco mco)
        {
            this.mcos.Add(mco);
        }

        public void AddDevice(DeviceInformation device)
        {
            this.devices.Add(device);
        }

        /// <summary>
        /// Starts the request. Throws EapException when the device file cannot be read; the answers
        /// come through the events.
        /// </summary>
        public Task GetResponseAsync()
        {
            return EapDeviceManager.Instance.Run(this, new List<DeviceInformation>(this.devices), new List<Mco>(this.mcos));
        }

        internal void OnDeviceResponse(McoDeviceResponseEventArgs e)
        {
            this.McoDeviceResponseNotification?.Invoke(this, e);
        }

        internal void OnCompleted(McoDevicesRequestCompletedEventArgs e)
        {
            this.McoDevicesRequestCompleted?.Invoke(this, e);
        }
    }
}
