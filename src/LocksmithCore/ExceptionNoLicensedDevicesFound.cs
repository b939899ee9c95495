namespace LocksmithCore
{
    /// <summary>
    /// A task found no licensed devices to work on.
    /// </summary>
    public class ExceptionNoLicensedDevicesFound : LocksmithException
    {
        public ExceptionNoLicensedDevicesFound()
        {
        }
    }
}
