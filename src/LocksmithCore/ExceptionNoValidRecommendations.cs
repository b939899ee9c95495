namespace LocksmithCore
{
    /// <summary>
    /// A task found no valid recommendations to work on.
    /// </summary>
    public class ExceptionNoValidRecommendations : LocksmithException
    {
        public ExceptionNoValidRecommendations()
        {
        }

        public ExceptionNoValidRecommendations(string message)
            : base(message)
        {
        }
    }
}
