namespace LocksmithCore
{
    /// <summary>
    /// Not enough licences for the task.
    /// </summary>
    public class ExceptionLicenses : LocksmithException
    {
        public ExceptionLicenses()
        {
        }
    }
}
