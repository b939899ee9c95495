/*
 * Builds a POST request for the given devices that asks for the identity items produced by the
 * assessment parser plus one item carrying the device's certificate signing request. All items are
 * gathered in the constructor before InitializeRequest attaches them to this request.
 */
using System;
using System.Collections.Generic;
using Common;
using EapDeviceLib;

namespace AssessmentRemediation
{
    internal class DeviceCsrMcoRequest : McoDatRequest
    {
        protected IDictionary<string, Guid> devices;
        private List<DeviceItem> deviceItems = new List<DeviceItem>();

        public DeviceCsrMcoRequest(IDictionary<string, Guid> devices, DeviceItem csrDeviceItem, AssessmentParser assessmentParser)
        {
            this.devices = devices;
            deviceItems.AddRange(assessmentParser.CreateIdentityItems());
            deviceItems.Add(csrDeviceItem);

            // Must run after deviceItems is filled, because InitializeRequest only attaches the
            // items already in the list.
            InitializeRequest();
        }

        private void InitializeRequest()
        {
            AddDevices(devices, RequestOperationType.POST);

            foreach (DeviceItem item in deviceItems)
            {
                item.AddToRequest(this);
            }
        }
    }
}
