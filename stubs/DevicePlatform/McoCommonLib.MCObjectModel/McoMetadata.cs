// Stand-in for the device-communication platform: what a response says about an MCO's value.
// Capabilities["ValueType"] holds a ValueType; Capabilities["ValueContentsType"], when present,
// holds the name of the value's contents type.
using System.Collections.Generic;

namespace McoCommonLib.MCObjectModel
{
    public class McoMetadata
    {
        private readonly Dictionary<string, object> capabilities = new Dictionary<string, object>();

        public IDictionary<string, object> Capabilities
        {
            get { return this.capabilities; }
        }
    }
}
