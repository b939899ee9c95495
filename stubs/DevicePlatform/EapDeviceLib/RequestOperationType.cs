// Stand-in for the device-communication platform: what a request does on its devices. GetOid and
// read read the requested MCOs; Set and POST write the MCOs that carry a value and read the
// others.
namespace EapDeviceLib
{
    public enum RequestOperationType
    {
        GetOid = 0,
        read = GetOid,

        Set = 1,
        POST = 2
    }
}
