namespace AssessmentRemediation
{
    using System;
    using System.Collections.Generic;

    using BusinessObjects;
    using DataObjects;
    using EapDeviceLib;

    /// <summary>
    /// class to package up data for a request for device data, as searched for in a protocol policy
    /// </summary>
    public class VerificationMcoRequest : McoDatRequest
    {
        protected IDictionary<string, Guid> devices;

        protected List<DeviceItem> deviceItems = new List<DeviceItem>();

        public VerificationMcoRequest(IDictionary<string, Guid> devices)
        {
            //  build the identity and mco items
            AssessmentParser ap = new AssessmentParser("PolicySetBlank");

            deviceItems.AddRange(ap.CreateIdentityItems());
            deviceItems.AddRange(ap.CreateVerificationItems());

            this.devices = devices;

            // Must run after devices and deviceItems are set, because it reads both of them.
            this.InitializeRequest();
        }

        private void InitializeRequest()
        {
            this.AddDevices(this.devices, RequestOperationType.read);

            if (deviceItems != null)
            {
                foreach (DeviceItem item in deviceItems)
                {
                    item.AddToRequest(this);
                }
            }
        }
    }
}
