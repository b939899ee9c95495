using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Common
{
    /// <summary>
    /// A value of a policy label, a device item or a reason: its contents kind, its type and the
    /// value itself, held as a list of strings (one string for a single value), a dictionary,
    /// access-control roles, role assignments or an IPsec policy. Values compare by their
    /// strings: ValuesMatch exactly and ValuesMatchIgnoreCase ignoring case (lists as sets,
    /// dictionaries by pairs); LabelsMatch compares the value texts (ValueAsString) exactly.
    /// </summary>
    public class LabelValue
    {
        /// <summary>Contents kinds as the flatten device items name them; same values as Common.ValueContentsType.</summary>
        public enum ValueContentsType
        {
            Simple = (int)Common.ValueContentsType.Simple,
            Collection = (int)Common.ValueContentsType.Collection
        }

        /// <summary>Value types as the flatten device items name them; same values as Common.ValueTypeType.</summary>
        public enum ValueTypeType
        {
            Logical = (int)Common.ValueTypeType.Logical
        }

        public LabelValue()
            : this(Common.ValueContentsType.Undefined, Common.ValueTypeType.None)
        {
        }

        public LabelValue(Common.ValueContentsType valueContents, Common.ValueTypeType valueType)
        {
            this.ValueContents = valueContents;
            this.ValueType = valueType;
            this.ValueList = new List<string>();
        }

        public LabelValue(object value, Common.ValueContentsType valueContents, Common.ValueTypeType valueType)
            : this(valueContents, valueType)
        {
            this.SetValue(value);
        }

        /// <summary>A single text value.</summary>
        public LabelValue(string value)
            : this(value, Common.ValueContentsType.Text, Common.ValueTypeType.String)
        {
        }

        /// <summary>A copy of another value (its lists are copied, the roles and IPsec policy shared).</summary>
        public LabelValue(LabelValue other)
            : this(other.ValueContents, other.ValueType)
        {
            this.ValueList = other.ValueList == null ? null : new List<string>(other.ValueList);
            this.ValueDictionary = other.ValueDictionary == null ? null : new Dictionary<string, string>(other.ValueDictionary);
            this.ValueListRbac = other.ValueListRbac == null ? null : new List<RbacRole>(other.ValueListRbac);
            this.ValueListAssignRole = other.ValueListAssignRole == null ? null : new List<AssignRole>(other.ValueListAssignRole);
            this.ValueIPSecItem = other.ValueIPSecItem;
        }

        public Common.ValueContentsType ValueContents { get; set; }

        public Common.ValueTypeType ValueType { get; set; }

        public List<string> ValueList { get; set; }

        public Dictionary<string, string> ValueDictionary { get; set; }

        public List<RbacRole> ValueListRbac { get; set; }

        public List<AssignRole> ValueListAssignRole { get; set; }

        public IPSec ValueIPSecItem { get; set; }

        public bool IsEmpty
        {
            get
            {
                return (this.ValueList == null || this.ValueList.Count == 0)
                    && (this.ValueDictionary == null || this.ValueDictionary.Count == 0)
                    && (this.ValueListRbac == null || this.ValueListRbac.Count == 0)
                    && (this.ValueListAssignRole == null || this.ValueListAssignRole.Count == 0)
                    && this.ValueIPSecItem == null;
            }
        }

        /// <summary>
        /// Replaces the value: a string or other scalar becomes a one-string list (bytes as
        /// base64), a sequence of values a list, a string dictionary a dictionary; roles, role
        /// assignments and an IPsec policy are kept as they are; null empties the value.
        /// </summary>
        public void SetValue(object value)
        {
            this.ValueList = new List<string>();
            this.ValueDictionary = null;
            this.ValueListRbac = null;
            this.ValueListAssignRole = null;
            this.ValueIPSecItem = null;

            if (value == null)
            {
                return;
            }

            if (value is string)
            {
                this.ValueList.Add((string)value);
            }
            else if (value is byte[])
            {
                this.ValueList.Add(Convert.ToBase64String((byte[])value));
            }
            else if (value is IDictionary<string, string>)
            {
                this.ValueDictionary = new Dictionary<string, string>((IDictionary<string, string>)value);
            }
            else if (value is List<RbacRole>)
            {
                this.ValueListRbac = (List<RbacRole>)value;
            }
            else if (value is List<AssignRole>)
            {
                this.ValueListAssignRole = (List<AssignRole>)value;
            }
            else if (value is IPSec)
            {
                this.ValueIPSecItem = (IPSec)value;
            }
            else if (value is LabelValue)
            {
                LabelValue other = new LabelValue((LabelValue)value);
                this.ValueList = other.ValueList;
                this.ValueDictionary = other.ValueDictionary;
                this.ValueListRbac = other.ValueListRbac;
                this.ValueListAssignRole = other.ValueListAssignRole;
                this.ValueIPSecItem = other.ValueIPSecItem;
            }
            else if (value is System.Collections.IEnumerable)
            {
                foreach (object item in (System.Collections.IEnumerable)value)
                {
                    this.ValueList.Add(ToText(item));
                }
            }
            else
            {
                this.ValueList.Add(ToText(value));
            }
        }

        /// <summary>
        /// The value as text: the single string, list entries joined by commas, dictionary
        /// entries as key=value joined by commas; empty when there is no value.
        /// </summary>
        public string ValueAsString()
        {
            if (this.ValueDictionary != null)
            {
                return string.Join(",", this.ValueDictionary.Select(pair => pair.Key + "=" + pair.Value));
            }

            if (this.ValueListRbac != null)
            {
                return string.Join(",", this.ValueListRbac.Select(role => role.DeviceRoleName));
            }

            if (this.ValueListAssignRole != null)
            {
                return string.Join(",", this.ValueListAssignRole.Select(role => role.Name + "=" + role.RoleName));
            }

            if (this.ValueIPSecItem != null)
            {
                return this.ValueIPSecItem.PolicyStatus ?? string.Empty;
            }

            return this.ValueList == null ? string.Empty : string.Join(",", this.ValueList);
        }

        /// <summary>
        /// The value as the device platform takes it: a single value as int, double, bool or
        /// string after the value type; a list as a list of strings; a dictionary, roles, role
        /// assignments or an IPsec policy as they are; null when empty.
        /// </summary>
        public object GetTypedValue()
        {
            if (this.ValueDictionary != null)
            {
                return this.ValueDictionary;
            }

            if (this.ValueListRbac != null)
            {
                return this.ValueListRbac;
            }

            if (this.ValueListAssignRole != null)
            {
                return this.ValueListAssignRole;
            }

            if (this.ValueIPSecItem != null)
            {
                return this.ValueIPSecItem;
            }

            if (this.ValueList == null || this.ValueList.Count == 0)
            {
                return null;
            }

            if (this.ValueList.Count > 1 || this.ValueType == Common.ValueTypeType.STRING_ARRAY)
            {
                return this.ValueAsList();
            }

            switch (this.ValueType)
            {
                case Common.ValueTypeType.IntegerValue:
                    return this.ValueAsInt();
                case Common.ValueTypeType.FloatValue:
                    return this.ValueAsDouble();
                case Common.ValueTypeType.Bool:
                case Common.ValueTypeType.TrueFalse:
                case Common.ValueTypeType.Logical:
                    return this.ValueAsBool();
                default:
                    return this.ValueList[0];
            }
        }

        public List<string> ValueAsList()
        {
            return this.ValueList == null ? new List<string>() : new List<string>(this.ValueList);
        }

        public Dictionary<string, string> ValueAsDictionary()
        {
            return this.ValueDictionary;
        }

        public int ValueAsInt()
        {
            return int.Parse(this.ValueAsString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public double ValueAsDouble()
        {
            return double.Parse(this.ValueAsString().Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public bool ValueAsBool()
        {
            string text = this.ValueAsString().Trim();
            if (text == "1")
            {
                return true;
            }

            if (text == "0")
            {
                return false;
            }

            return bool.Parse(text);
        }

        public DateTime ValueAsDate()
        {
            return DateTime.Parse(this.ValueAsString().Trim(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The certificates in the list (each entry base64 of a DER certificate or a PEM block);
        /// entries that are no certificate are skipped.
        /// </summary>
        public List<X509Certificate2> ValueAsCert()
        {
            List<X509Certificate2> certificates = new List<X509Certificate2>();
            foreach (string entry in this.ValueAsList())
            {
                string base64 = entry
                    .Replace("-----BEGIN CERTIFICATE-----", string.Empty)
                    .Replace("-----END CERTIFICATE-----", string.Empty)
                    .Trim();
                if (base64.Length == 0)
                {
                    continue;
                }

                try
                {
                    certificates.Add(new X509Certificate2(Convert.FromBase64String(base64)));
                }
                catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
                {
                    LocksmithLog.ServiceLogger.Debug("LabelValue.ValueAsCert - skipping an entry that is no certificate: " + ex.Message);
                }
            }

            return certificates;
        }

        /// <summary>
        /// True when both hold the same strings (lists in any order, dictionaries the same
        /// pairs), compared exactly.
        /// </summary>
        public bool ValuesMatch(LabelValue other)
        {
            return this.Matches(other, StringComparer.Ordinal);
        }

        /// <summary>As ValuesMatch, ignoring case.</summary>
        public bool ValuesMatchIgnoreCase(LabelValue other)
        {
            return this.Matches(other, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>True when both value texts (ValueAsString) are the same.</summary>
        public bool LabelsMatch(LabelValue other)
        {
            return other != null && string.Equals(this.ValueAsString(), other.ValueAsString(), StringComparison.Ordinal);
        }

        /// <summary>True when every string of the other value is among this value's strings.</summary>
        public bool ValuesContain(LabelValue other)
        {
            if (other == null)
            {
                return true;
            }

            HashSet<string> values = new HashSet<string>(this.ValueAsList(), StringComparer.Ordinal);
            return other.ValueAsList().All(values.Contains);
        }

        /// <summary>
        /// True when the strings can be read as the value's type (numbers, true/false, dates,
        /// IP addresses); other types take any text.
        /// </summary>
        public bool ValidateContentsAndType()
        {
            foreach (string entry in this.ValueAsList())
            {
                string text = entry == null ? string.Empty : entry.Trim();
                bool valid;
                switch (this.ValueType)
                {
                    case Common.ValueTypeType.IntegerValue:
                        long integer;
                        valid = long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer);
                        break;
                    case Common.ValueTypeType.FloatValue:
                        double number;
                        valid = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                        break;
                    case Common.ValueTypeType.Bool:
                    case Common.ValueTypeType.TrueFalse:
                    case Common.ValueTypeType.Logical:
                        bool flag;
                        valid = text == "0" || text == "1" || bool.TryParse(text, out flag);
                        break;
                    case Common.ValueTypeType.DateTime:
                        DateTime date;
                        valid = DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
                        break;
                    case Common.ValueTypeType.StringIpAddress:
                        IPAddress address;
                        valid = IPAddress.TryParse(text, out address);
                        break;
                    case Common.ValueTypeType.String256:
                        valid = text.Length <= 256;
                        break;
                    default:
                        valid = true;
                        break;
                }

                if (!valid)
                {
                    return false;
                }
            }

            return true;
        }

        public override string ToString()
        {
            return this.ValueAsString();
        }

        private bool Matches(LabelValue other, StringComparer comparer)
        {
            if (other == null)
            {
                return this.IsEmpty;
            }

            if (this.ValueDictionary != null || other.ValueDictionary != null)
            {
                if (this.ValueDictionary == null || other.ValueDictionary == null
                    || this.ValueDictionary.Count != other.ValueDictionary.Count)
                {
                    return false;
                }

                foreach (KeyValuePair<string, string> pair in this.ValueDictionary)
                {
                    string otherValue;
                    if (!other.ValueDictionary.TryGetValue(pair.Key, out otherValue) || !comparer.Equals(pair.Value, otherValue))
                    {
                        return false;
                    }
                }

                return true;
            }

            List<string> mine = this.ValueAsList().OrderBy(value => value, comparer).ToList();
            List<string> theirs = other.ValueAsList().OrderBy(value => value, comparer).ToList();
            return mine.Count == theirs.Count && mine.Zip(theirs, comparer.Equals).All(equal => equal);
        }

        private static string ToText(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            if (value is byte[])
            {
                return Convert.ToBase64String((byte[])value);
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
