namespace LocksmithCore
{
    /// <summary>
    /// The scheduled time of a task lies in the past.
    /// </summary>
    public class ExceptionTaskTimeInPast : LocksmithException
    {
        public ExceptionTaskTimeInPast(string message)
            : base(message)
        {
        }
    }
}
