// Stand-in for the device-communication platform: the detail of a device's result.
namespace EapDeviceLib
{
    public enum DeviceResultReason
    {
        None = 0,

        // The device is not a laser printer, all-in-one or large-format MFP.
        notAValidDevice = 21903
    }
}
