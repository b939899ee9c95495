namespace LocksmithCore
{
    /// <summary>
    /// The device is not a member of the group.
    /// </summary>
    public class ExceptionDeviceNotFoundInGroup : LocksmithException
    {
        public ExceptionDeviceNotFoundInGroup(string message)
            : base(message)
        {
        }
    }
}
