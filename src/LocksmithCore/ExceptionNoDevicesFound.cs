namespace LocksmithCore
{
    /// <summary>
    /// A task found no devices to work on.
    /// </summary>
    public class ExceptionNoDevicesFound : LocksmithException
    {
        public ExceptionNoDevicesFound()
        {
        }

        public ExceptionNoDevicesFound(string message)
            : base(message)
        {
        }
    }
}
