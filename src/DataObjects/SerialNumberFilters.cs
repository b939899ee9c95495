using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace DataObjects
{
    /// <summary>
    /// The device serial numbers allowed to announce themselves, kept as
    /// &lt;SerialNumbers&gt;&lt;SerialNumber&gt;...&lt;/SerialNumber&gt;&lt;/SerialNumbers&gt;.
    /// </summary>
    [DBTable("SerialNumberFiltersTable")]
    public class SerialNumberFilters : BaseDataObjects
    {
        private const string SERIAL_NUMBERS = "SerialNumbers";
        private const string SERIAL_NUMBER = "SerialNumber";

        private List<string> serialNumbers = new List<string>();

        /// <summary>
        /// The serial numbers as XML.
        /// </summary>
        [DBColumn("Entries")]
        public string Entries
        {
            get { return new XElement(SERIAL_NUMBERS, this.serialNumbers.Select(s => new XElement(SERIAL_NUMBER, s))).ToString(); }
            private set { this.FromXML(value); }
        }

        /// <summary>
        /// Replaces the serial numbers with those of the XML; text that is not XML throws
        /// ArgumentException and leaves them as they are.
        /// </summary>
        public void FromXML(string xml)
        {
            List<string> entries = new List<string>();
            if (!string.IsNullOrEmpty(xml))
            {
                XDocument document;
                try
                {
                    document = XDocument.Parse(xml);
                }
                catch (XmlException ex)
                {
                    throw new ArgumentException("SerialNumberFilters - invalid serial number list: " + ex.Message);
                }
                foreach (XElement element in document.Descendants(SERIAL_NUMBER))
                {
                    entries.Add(element.Value.Trim());
                }
            }
            this.serialNumbers = entries;
        }

        /// <summary>
        /// Removes the serial number; true when it was there.
        /// </summary>
        public bool RemoveIfPresent(string entry)
        {
            return this.serialNumbers.Remove(entry);
        }

        /// <summary>
        /// Removes every serial number and saves.
        /// </summary>
        public void Clear()
        {
            this.serialNumbers.Clear();
            this.Save();
        }
    }
}
