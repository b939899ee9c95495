using System;

namespace DataObjects
{
    /// <summary>
    /// An access token the service handed out: its value, type, usage and expiry time.
    /// </summary>
    [DBTable("TokenDetailsTable")]
    public class TokenDetails : BaseDataObjects
    {
        public TokenDetails()
        {
            this.Token = string.Empty;
            this.TokenType = string.Empty;
            this.TokenUsageType = string.Empty;
            this.ExpiryTime = DateTime.MaxValue;
        }

        [DBColumn("Token")]
        public string Token { get; set; }

        [DBColumn("TokenType")]
        public string TokenType { get; set; }

        [DBColumn("TokenUsageType")]
        public string TokenUsageType { get; set; }

        [DBColumn("ExpiryTime")]
        public DateTime ExpiryTime { get; set; }
    }
}
