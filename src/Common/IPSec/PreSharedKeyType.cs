namespace Common
{
    /// <summary>
    /// How a pre-shared key is given.
    /// </summary>
    public class PreSharedKeyType
    {
        public string AuthenticationMethod { get; set; }

        public string KeyEncodingType { get; set; }
    }
}
