namespace LocksmithCore
{
    /// <summary>
    /// A device health (statement of health) package was rejected.
    /// </summary>
    public class SohException : LocksmithException
    {
        public SohException(string message)
            : base(message)
        {
        }
    }
}
