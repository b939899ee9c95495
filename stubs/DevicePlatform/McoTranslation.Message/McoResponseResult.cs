// Stand-in for the device-communication platform: the result and reason of one MCO in a device's
// answer.
namespace McoTranslation.Message
{
    public class McoResponseResult
    {
        internal McoResponseResult(McoResultCode resultCode, McoResultReason resultReason)
        {
            this.ResultCode = resultCode;
            this.ResultReason = resultReason;
        }

        public McoResultCode ResultCode { get; private set; }

        public McoResultReason ResultReason { get; private set; }
    }
}
