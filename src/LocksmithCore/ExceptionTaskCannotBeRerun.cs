namespace LocksmithCore
{
    /// <summary>
    /// The task cannot be run again in its current status.
    /// </summary>
    public class ExceptionTaskCannotBeRerun : LocksmithException
    {
        public ExceptionTaskCannotBeRerun(string message)
            : base(message)
        {
        }
    }
}
