namespace Common
{
    /// <summary>
    /// Outcome of an operation.
    /// </summary>
    public enum Status
    {
        Success = 0,
        Ready = 1,
        Fail = 2,
        Failure = Fail,
        Error = 3
    }
}
