// Stand-in for the device-communication platform: one managed configuration object (MCO), a named
// device setting with its value. A request carries the MCOs to read or write; a response carries
// them back with the values the device holds. A structured value is a List<Mco>, a Collection<Mco>
// or a Collection of such lists.
using System.Collections.Generic;

namespace McoCommonLib.MCObjectModel
{
    public class Mco
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public Mco(string name, object value, McoType type)
        {
            this.Name = name;
            this.Value = value;
            this.Type = type;
            this.Metadata = new McoMetadata();
        }

        public string Name { get; private set; }

        public object Value { get; set; }

        public McoType Type { get; private set; }

        /// <summary>
        /// What the device reports about the value; set on the MCOs of a response.
        /// </summary>
        public McoMetadata Metadata { get; private set; }

        /// <summary>
        /// Parameters sent with the MCO, by name; a later value for the same name replaces the
        /// earlier one.
        /// </summary>
        internal IDictionary<string, object> Parameters
        {
            get { return this.parameters; }
        }

        public void AddParameter(string name, object value)
        {
            this.parameters[name] = value;
        }
    }
}
