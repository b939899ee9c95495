namespace LocksmithCore
{
    /// <summary>
    /// A device response lacks the identity information (serial number, model) needed to store it.
    /// </summary>
    public class ExceptionMissingDeviceIdentityInfo : LocksmithException
    {
        public ExceptionMissingDeviceIdentityInfo()
        {
        }
    }
}
