// Stand-in for the device-communication platform: an answer made of MCOs, each with its result.
using System.Collections.Generic;
using McoCommonLib.MCObjectModel;

namespace McoTranslation.Message
{
    public class McoResponse
    {
        private readonly Dictionary<Mco, McoResponseResult> mcoResponses = new Dictionary<Mco, McoResponseResult>();

        /// <summary>
        /// Each requested MCO once, carrying the device's value, with its result.
        /// </summary>
        public Dictionary<Mco, McoResponseResult> McoResponses
        {
            get { return this.mcoResponses; }
        }
    }
}
