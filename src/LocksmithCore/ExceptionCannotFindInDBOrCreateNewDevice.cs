namespace LocksmithCore
{
    /// <summary>
    /// A responding device could neither be found in the database nor created.
    /// </summary>
    public class ExceptionCannotFindInDBOrCreateNewDevice : LocksmithException
    {
        public ExceptionCannotFindInDBOrCreateNewDevice(string message)
            : base(message)
        {
        }
    }
}
