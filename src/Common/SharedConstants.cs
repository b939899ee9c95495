namespace Common
{
    /// <summary>
    /// Separators for splitting lists held in one string.
    /// </summary>
    public static class SharedConstants
    {
        public static readonly char[] CommaChar = new char[] { ',' };
        public static readonly char[] PeriodChar = new char[] { '.' };
    }
}
