// Stand-in for the device-communication platform: the state of a firmware white or black list
// setting in the request options.
namespace EapDeviceLib
{
    public enum ListEnableType
    {
        NotSet,
        Disabled,
        Enabled
    }
}
