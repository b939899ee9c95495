using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// The licence features (name and version) the service asks the licence server for.
    /// </summary>
    public class License
    {
        private readonly Dictionary<string, string> features = new Dictionary<string, string>();

        /// <summary>Feature name to version.</summary>
        public IDictionary<string, string> Features
        {
            get { return this.features; }
        }

        public void addFeature(string name, string version)
        {
            this.features[name] = version;
        }
    }
}
