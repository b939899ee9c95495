/*
 * Turns assessment reasons and policy change records into lists of string dictionaries for
 * reports. GetReasonDisplay chooses, per ReasonId, either a device-versus-policy mismatch layout
 * or a per-attribute layout. GetChangeDescription and GetChangeDescriptionAcl read LabelValue XML
 * from a DataRow and produce old/new pairs. Both paths run values through GetDisplayableValue,
 * which branches on the value's shape, and then ConvertToDisplayString, which formats by value
 * type (bool, date, password, certificate thumbprint, enum). Password values are replaced by Set,
 * Not Set or stars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.XPath;
using Common;
using BusinessObjects;
using DataObjects;
using System.Security.Cryptography.X509Certificates;
using System.Data;
using System.Diagnostics.CodeAnalysis;
namespace LocksmithBusinessLogic.ReportMgmt
{
    /// <summary>
    /// Pairs one display string with the value type it came from. Its setters are internal, value
    /// starts as an empty string, and valueType starts at the enum's default member.
    /// </summary>
    public class ReasonValueWithType
    {
        private String _value = String.Empty;        

        public String value
        {
            get
            {
                return this._value;
            }

            internal set
            {
                this._value = value;
            }
        }

        private ValueTypeType _valueType;

        public ValueTypeType valueType
        {
            get
            {
                return this._valueType;
            }

            internal set
            {
                this._valueType = value;
            }
        }
    }

    /// <summary>
    /// A stateless helper in which every method is static and every field is a constant.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ReportsValueExtractor
    {
        /// <summary>
        /// Shown in place of any password that is not a SET or NOT_SET marker. GetPlDisplayValue
        /// also uses it for every password-typed policy value.
        /// </summary>
        private const string stringPasswordHidingStars = "********";
        /// <summary>
        /// PLSmtpCredentialType shows this text in place of Enabled, and the Public text below in
        /// place of Disabled.
        /// </summary>
        private const string ChoiceUserDisplayText = "User";
        private const string ChoicePublicDisplayText = "Public";
        /// <summary>
        /// Returns null for any ReasonId that is not listed, and also when the mismatch path finds
        /// no OldValue or no NewValue, so callers must handle null. The attribute cases always
        /// return a one-item list, although that item's dictionary can be null.
        /// </summary>
        public static List<ItemValues> GetReasonDisplay(ReasonVO reasonVO)
        {
            List<ItemValues> itemvalues = null;

            switch (reasonVO.ReasonId)
            {
                case ReasonId.PswdMinLength:
                case ReasonId.PswdMaxOccurrence:
                case ReasonId.PswdBannedCharacters:
                case ReasonId.PswdMaxAge:
                case ReasonId.PswdMinAge:
                case ReasonId.PswdHistoryUniqueness:
                case ReasonId.DeviceBackupMediaGlobalSettings:
                case ReasonId.DigitalSendPostFax:
                case ReasonId.EnableHPDirectPatchPeriodically:
                case ReasonId.SNMPMinimumVersion:
                case ReasonId.SNMPReadCommunityStringRandomNumber:
                case ReasonId.SNMPWriteCommunityStringRandomNumber:
                case ReasonId.SNMPMinimumVersion_Network:
                case ReasonId.SNMPReadCommunityStringRandomNumber_Network:
                case ReasonId.SNMPWriteCommunityStringRandomNumber_Network:
                    // These ReasonIds compare device values with policy values position by
                    // position, producing one output item per position.
                    GetValueMismatchDisplay(reasonVO, ref itemvalues);
                    break;
                case ReasonId.NetworkAdd:
                case ReasonId.SuppNetworkAdd:
                case ReasonId.ValidateCertificateChain:
                case ReasonId.SuppValidateCertificateChain:
                case ReasonId.SuppSearchAndSendGlobalSettings:
                    // Each attribute-layout case lists which reason values to show. Only the
                    // listed values that are actually present end up in the dictionary.
                    GetCertErrorDisplay(reasonVO, new List<ReasonValueName>() { ReasonValueName.Attribute3 }, ref itemvalues);
                    break;
                case ReasonId.CACAccessControl:
                case ReasonId.SuppCACAccessControl:
                    GetCertErrorDisplay(reasonVO, new List<ReasonValueName>() { ReasonValueName.Attribute3, ReasonValueName.Attribute1 }, ref itemvalues);
                    break;
                case ReasonId.CACAuthentication:
                    GetCertErrorDisplay(reasonVO, new List<ReasonValueName>() { ReasonValueName.Attribute2 }, ref itemvalues);
                    break;
                case ReasonId.CustomReaderValiditationFail:
                    GetCertErrorDisplay(reasonVO, new List<ReasonValueName>() { ReasonValueName.Attribute3, ReasonValueName.Attribute4 }, ref itemvalues);
                    break;
                // Handled by the same mismatch layout as the first group.
                case ReasonId.PKIHTTPOption:
                    GetValueMismatchDisplay(reasonVO, ref itemvalues);
                    break;
                case ReasonId.CardReaderValidation:
                    GetCertErrorDisplay(reasonVO, new List<ReasonValueName>() { ReasonValueName.Attribute5 }, ref itemvalues);
                    break;
                // Leaves itemvalues null, so unlisted reasons produce no display data.
                default:
                    break;
            }

            return itemvalues;
        }

        /// <summary>
        /// Ignores reasonId and always formats in non-export mode, so a value with three or more
        /// entries is cut to two entries followed by " ...". The result is always a single item
        /// holding OldValue, NewValue and their type names.
        /// </summary>
        public static List<ItemValues> GetChangeDescriptionAcl(ReasonId reasonId, DataRow row)
        {
            List<ItemValues> itemvalues = null;
            ItemValues itemValue = new ItemValues();
            Dictionary<string, string> dictionaryToAddForDisplay = new Dictionary<string, string>();
           
            // Both columns hold LabelValue XML. A DBNull cell's ToString() is empty, and an empty
            // string becomes an empty value with the default type.
            ReasonValueWithType toValueAcl = GetPlDisplayValue(row["ToValue"].ToString(), false);
            ReasonValueWithType fromValueAcl = GetPlDisplayValue(row["FromValue"].ToString(), false);

            dictionaryToAddForDisplay.Add("OldValue", fromValueAcl.value);
            dictionaryToAddForDisplay.Add("NewValue", toValueAcl.value);
            dictionaryToAddForDisplay.Add("OldValueType", fromValueAcl.valueType.ToString());
            dictionaryToAddForDisplay.Add("NewValueType", toValueAcl.valueType.ToString());

            itemValue.ReasonValue = dictionaryToAddForDisplay;

            if (itemvalues == null)
            {
                itemvalues = new List<ItemValues>();
            }
            itemvalues.Add(itemValue);
            return itemvalues;
        }

        /// <summary>
        /// Only the three listed ReasonIds produce output; any other ReasonId returns null. When
        /// export is true, all values are joined with commas; when false, the join is truncated
        /// after two values.
        /// </summary>
        public static List<ItemValues> GetChangeDescription(ReasonId reasonId, DataRow row, bool export = false)
        {
            List<ItemValues> itemvalues = null;
            ItemValues itemValue = new ItemValues();
            Dictionary<string, string> dictionaryToAddForDisplay = new Dictionary<string, string>();
            switch (reasonId)
            {
                case ReasonId.PswdMinLength:
                case ReasonId.DeviceBackupMediaGlobalSettings:
                case ReasonId.PKIHTTPOption:
                    ReasonValueWithType toValue = GetPlDisplayValue(row["ToValue"].ToString(), export);
                    ReasonValueWithType fromValue = GetPlDisplayValue(row["FromValue"].ToString(), export);

                    string policyName = row["PolicyItemName"].ToString();
                    // If the writable flag is recorded with identical old and new text, the new
                    // side is shown as the opposite of the old side, so Enabled to Enabled
                    // displays as Enabled to Disabled. Any other text is left as it is.
                    if (policyName.Equals("PLSmtpFromAddressWritable"))
                    {
                        if (toValue.value.Equals(fromValue.value))
                        {
                            if (fromValue.value.Equals("Enabled"))
                            {
                                toValue.value = "Disabled";
                            }
                            else if (fromValue.value.Equals("Disabled"))
                            {
                                toValue.value = "Enabled";
                            }
                        }
                    }
                    // Only the new value is converted, using integer division by 1024: 5120
                    // becomes 5 and 1000 becomes 0. A value that does not parse, such as a
                    // truncated "a,b ..." list, is kept unchanged.
                    if (policyName.Equals("PLSmtpMaxAttach"))
                    {
                        Int32 smtpValue = 0;
                    
                        if(Int32.TryParse(toValue.value, out smtpValue))
                        {
                            toValue.value = (smtpValue/1024).ToString();
                        }
                    }
                    // Maps the Enabled and Disabled text produced from bool values to User and
                    // Public on both sides. Any other text passes through unchanged.
                    if (policyName.Equals("PLSmtpCredentialType"))
                    {
                        if (toValue.value.Equals("Enabled"))
                        {
                            toValue.value = ChoiceUserDisplayText;
                        }
                        else if (toValue.value.Equals("Disabled"))
                        {
                            toValue.value = ChoicePublicDisplayText;
                        }

                        if (fromValue.value.Equals("Enabled"))
                        {
                            fromValue.value = ChoiceUserDisplayText;
                        }
                        else if (fromValue.value.Equals("Disabled"))
                        {
                            fromValue.value = ChoicePublicDisplayText;
                        }
                    }

                    // The type entries hold the ValueTypeType member name, for example Bool or
                    // Password.
                    dictionaryToAddForDisplay.Add("OldValue", fromValue.value);
                    dictionaryToAddForDisplay.Add("NewValue", toValue.value);
                    dictionaryToAddForDisplay.Add("OldValueType", fromValue.valueType.ToString());
                    dictionaryToAddForDisplay.Add("NewValueType", toValue.valueType.ToString());
                
                    itemValue.ReasonValue = dictionaryToAddForDisplay;

                     if (itemvalues == null)
                    {
                        itemvalues = new List<ItemValues>();
                    }
                    itemvalues.Add(itemValue);
                    break;
            }
            return itemvalues;
        }

        /// <summary>
        /// Emits one item for each position in the longer of the device list (OldValue) and the
        /// policy list (NewValue), pairing entries by index. If either entry is missing, nothing is
        /// added and itemvalues is left unchanged. For example, old [a, b, c] and new [x] give a/x,
        /// b/NotConfigured and c/NotConfigured, with the policy type NotUsed on the last two.
        /// </summary>
        private static void GetValueMismatchDisplay(ReasonVO reasonVO, ref List<ItemValues> itemvalues)
        {
            IDictionary<ReasonValueName, ReasonValueVO> reasonValuesVO = reasonVO.ReasonValuesVO;
            ReasonValueVO oldValue;
            if (reasonValuesVO.TryGetValue(ReasonValueName.OldValue, out oldValue))
            {
                ReasonValueVO newValue;
                List<ReasonValueWithType> dictionaryAsString;
                List<ReasonValueWithType> oldvalueAsString = GetDisplayableValue(oldValue.LabelValue);

                if (reasonValuesVO.TryGetValue(ReasonValueName.NewValue, out newValue))
                {
                    List<ReasonValueWithType> newvalueAsString = GetDisplayableValue(newValue.LabelValue);
                    int i = 0;
                    bool flag = false;
                    // Ties go to the new list, so when the lengths are equal the loop walks
                    // newvalueAsString and indexes into the old list.
                    if (oldvalueAsString.Count > newvalueAsString.Count)
                    {
                        dictionaryAsString = oldvalueAsString;
                        flag = true;
                    }
                    else
                    {
                        dictionaryAsString = newvalueAsString;
                    }

                    foreach (ReasonValueWithType data in dictionaryAsString)
                    {
                        ItemValues item = new ItemValues();
                        Dictionary<string, string> dictionaryToAddForDisplay = new Dictionary<string, string>();

                        if (flag)
                        {
                            // Beyond the end of the shorter list, the missing side is filled with
                            // NotConfigured and the type NotUsed.
                            string newValueToAdd = newvalueAsString.Count > i ? newvalueAsString[i].value : "NotConfigured";
                            ValueTypeType newValueType = newvalueAsString.Count > i ? newvalueAsString[i].valueType : ValueTypeType.NotUsed;
                        
                            dictionaryToAddForDisplay.Add("DeviceValue", data.value);
                            dictionaryToAddForDisplay.Add("PolicyValue", newValueToAdd);
                            dictionaryToAddForDisplay.Add("DeviceValueType", Convert.ToString(data.valueType));
                            dictionaryToAddForDisplay.Add("PolicyValueType", Convert.ToString(newValueType));
                        }
                        else
                        {
                            string oldValueToAdd = oldvalueAsString.Count > i ? oldvalueAsString[i].value : "NotConfigured";
                            ValueTypeType oldValueType = oldvalueAsString.Count > i ? oldvalueAsString[i].valueType : ValueTypeType.NotUsed;

                            dictionaryToAddForDisplay.Add("DeviceValue", oldValueToAdd);
                            dictionaryToAddForDisplay.Add("PolicyValue", data.value);
                            dictionaryToAddForDisplay.Add("DeviceValueType", Convert.ToString(oldValueType));
                            dictionaryToAddForDisplay.Add("PolicyValueType", Convert.ToString(data.valueType));
                        }

                        item.ReasonValue = dictionaryToAddForDisplay;

                        if (itemvalues == null)
                        {
                            itemvalues = new List<ItemValues>();
                        }
                        itemvalues.Add(item);
                        // i tracks the current position in the walked list, so the shorter list
                        // can be indexed alongside it.
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses a formatter by the value's shape. An unrecognized shape yields an empty list,
        /// which GetCertErrorDisplay shows as Unknown and which the joins turn into an empty
        /// string.
        /// </summary>
        private static List<ReasonValueWithType> GetDisplayableValue(LabelValue itemValue)
        {
            List<ReasonValueWithType> displayableValue;

            switch (itemValue.ValueContents)
            {
                case ValueContentsType.SingleValue: // string, for example "5"
                case ValueContentsType.StringList: // string list: 1 string of n substrings (Domain Suffix Search )
                    displayableValue = GetDisplayListValues(itemValue);
                    break;

                case ValueContentsType.PatternList:// pattern list: n list of m strings (ACL parameter)
                    displayableValue = GetDisplayListFromOrderedList(itemValue);
                    break;

                case ValueContentsType.KeyValueList: // key-value list (extended ACL)
                    displayableValue = GetDisplayListFromDictionary(itemValue);
                    break;
                default:
                    displayableValue = new List<ReasonValueWithType>();
                    break;
            }
            return displayableValue;
        }

        /// <summary>
        /// Produces one entry per ValueList string, each formatted with the item's value type. A
        /// password with an empty ValueList still produces one entry, built from ValueAsString().
        /// </summary>
        private static List<ReasonValueWithType> GetDisplayListValues(LabelValue itemValue)
        {
            List<ReasonValueWithType> sortedDecimalList = new List<ReasonValueWithType>();
            // The inner if/else is the whole body of this null check, so a null ValueList skips
            // both branches and yields an empty list.
            if (itemValue.ValueList != null)
                if (itemValue.ValueList.Count == 0 && itemValue.ValueType == ValueTypeType.Password)
                {
                    ReasonValueWithType reasonValueWithType = new ReasonValueWithType();
                    reasonValueWithType.value = ConvertToDisplayString(itemValue.ValueAsString(), itemValue.ValueType);
                    reasonValueWithType.valueType = itemValue.ValueType;

                    sortedDecimalList.Add(reasonValueWithType);
                }
                else
                {
                    foreach (String value in itemValue.ValueList)
                    {
                        ReasonValueWithType reasonValueWithType = new ReasonValueWithType();
                        reasonValueWithType.value = ConvertToDisplayString(value, itemValue.ValueType);
                        reasonValueWithType.valueType = itemValue.ValueType;

                        sortedDecimalList.Add(reasonValueWithType);
                    }
                }
            return sortedDecimalList;
        }

        /// <summary>
        /// Sorts the entries by key, drops those with empty values, renames IpAddress keys to IP,
        /// and splits the entries into IP and non-IP lists. It always returns exactly one entry,
        /// whose text pairs the two lists line by line or is empty when their counts differ.
        /// </summary>
        private static List<ReasonValueWithType> GetDisplayListFromOrderedList(LabelValue itemValue)
        {
            List<ReasonValueWithType> dispList = new List<ReasonValueWithType>();
            StringBuilder sb = new StringBuilder();

            List<string> IPitems = new List<string>();
            List<string> MACitems = new List<string>();
            ACLDictionaryCompare<string> comparer = new ACLDictionaryCompare<string>();
            // SortedList copies the dictionary in the comparer's order and throws if the comparer
            // reports two keys as equal.
            SortedList<string, string> sortedDictionary = new SortedList<string, string>(itemValue.ValueDictionary, comparer);

            foreach (KeyValuePair<string, string> data in sortedDictionary)
            {
                if (!data.Value.Equals(""))
                {
                    string key = ConvertACLKeyDisplayString(data.Key);
                    string value = ConvertToDisplayString(data.Value, itemValue.ValueType);

                    // This is a substring test, so any key containing IP lands in the IP list, not
                    // only the keys renamed from IpAddress.
                    if (key.Contains("IP"))
                    {
                        IPitems.Add(String.Format("{0} = {1}", key, value));
                    }
                    else
                    {
                        MACitems.Add(String.Format("{0} = {1}", key, value));
                    }
                }
            }

            // Pairs the i-th IP entry with the i-th other entry in sorted-key order, so entries
            // IP-1 = a and M-1 = b give the line "IP-1 = a, M-1 = b". When the counts are unequal,
            // the builder stays empty.
            if (IPitems.Count == MACitems.Count)
            {
                for (int i = 0; i < IPitems.Count; i++)
                {
                    sb.AppendFormat("{0}, {1}\n", IPitems[i], MACitems[i]);
                }

                // An empty builder stays empty. Otherwise, the newline written after the last pair
                // is removed.
                if (sb.Length == 0)
                {
                    sb.Append(string.Empty);
                }
                else
                {
                    sb.Length -= 1;
                }
            }

            ReasonValueWithType reasonValueWithType = new ReasonValueWithType();
            reasonValueWithType.value = sb.ToString();
            reasonValueWithType.valueType = itemValue.ValueType;

            dispList.Add(reasonValueWithType);

            return dispList;
        }

        /// <summary>
        /// Concatenates the formatted values in the dictionary's enumeration order with no
        /// separator and ignores the keys, so values a and b give "ab". It returns one entry.
        /// </summary>
        private static List<ReasonValueWithType> GetDisplayListFromDictionary(LabelValue itemValue)
        {
            List<ReasonValueWithType> dispList = new List<ReasonValueWithType>();
            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, string> data in itemValue.ValueDictionary)
            {
                sb.Append(ConvertToDisplayString(data.Value, itemValue.ValueType));
            }

            ReasonValueWithType reasonValueWithType = new ReasonValueWithType();
            reasonValueWithType.value = sb.ToString();
            reasonValueWithType.valueType = itemValue.ValueType;
            dispList.Add(reasonValueWithType);
            
            return dispList;
        }

        /// <summary>
        /// Builds a single item whose dictionary maps each requested reason value name to its first
        /// displayable value. Missing names are skipped, and if none are present the item's
        /// ReasonValue is null. The item is appended in every case, and the list is created if it
        /// does not exist yet.
        /// </summary>
        private static void GetCertErrorDisplay(ReasonVO reasonVO, List<ReasonValueName> reasonValueNames, ref List<ItemValues> itemvalues)
        {
            ItemValues itemValues = new ItemValues();
            Dictionary<String, String> dictionaryToAddForDisplay = null;
            foreach (ReasonValueName reasonValueName in reasonValueNames)
            {
                ReasonValueVO reasonValueVO = null;
                if (reasonVO.ReasonValuesVO.TryGetValue(reasonValueName, out reasonValueVO))
                {
                    List<ReasonValueWithType> diplayForDevice = GetDisplayableValue(reasonValueVO.LabelValue);
                    // Only the first formatted value is shown, and a value that formats to nothing
                    // is shown as Unknown.
                    String diplayForDeviceValue = ((diplayForDevice != null) && (diplayForDevice.Count > 0)) ? diplayForDevice[0].value : "Unknown";
                    if (dictionaryToAddForDisplay == null)
                    {
                        dictionaryToAddForDisplay = new Dictionary<String, String>();
                    }
                    dictionaryToAddForDisplay.Add(reasonValueName.ToString(), diplayForDeviceValue);
                }
            }

            itemValues.ReasonValue = dictionaryToAddForDisplay;

            if (itemvalues == null)
            {
                itemvalues = new List<ItemValues>();
            }
            itemvalues.Add(itemValues);
        }
      
        /// <summary>
        /// Returns an empty value with the default type for null or empty XML and for NotUsed
        /// values. Passwords return stars before any formatting is done. All other values are
        /// formatted and then joined fully for export, or passed through
        /// GetDisplayableValueFromList otherwise.
        /// </summary>
        private static ReasonValueWithType GetPlDisplayValue(String valueXml, bool export)
        {
            ReasonValueWithType reasonValueWithType = new ReasonValueWithType();

            if (String.IsNullOrEmpty(valueXml))
            {
                return reasonValueWithType;
            }
            LabelValue plLabelValue = CommonObjectParser.ParseLabelValue(valueXml);
            if (plLabelValue.ValueType == ValueTypeType.NotUsed)// This means no value configured for the ReasonId
            {
                return reasonValueWithType;
            }
            if (plLabelValue.ValueType == ValueTypeType.Password) // show stars instead of the password
            {
                reasonValueWithType.value = stringPasswordHidingStars; 
                reasonValueWithType.valueType = ValueTypeType.Password;
                return reasonValueWithType;
            }

            List<ReasonValueWithType> reasonValuesWithType = GetDisplayableValue(plLabelValue);
            string reasonValues = export ? string.Join(",", reasonValuesWithType.Select(x => x.value)) : GetDisplayableValueFromList(reasonValuesWithType); // For Export values are not truncated.

            reasonValueWithType.value = reasonValues;
            reasonValueWithType.valueType = plLabelValue.ValueType;
            return reasonValueWithType;
        }

        /// <summary>
        /// Three or more values show the first two followed by " ...", so [a, b, c] gives "a,b
        /// ...". One or two values are joined with a comma, so [a, b] gives "a,b". An empty list
        /// gives an empty string.
        /// </summary>
        private static string GetDisplayableValueFromList(List<ReasonValueWithType> displayableValues)
        {
            if (displayableValues.Count > 2)
                return displayableValues[0].value + "," + displayableValues[1].value + " ...";
            if (displayableValues.Count > 0)
            {
                return String.Join(",", displayableValues.Select(x => x.value.ToString()).ToArray());
            }
            return string.Empty;
        }

        /// <summary>
        /// Formats one raw string according to its declared type; any type not listed is returned
        /// unchanged.
        /// </summary>
        private static String ConvertToDisplayString(String value, ValueTypeType valueType)
        {
            String display;
            switch (valueType)
            {
                case ValueTypeType.Bool: // Enable or Disable in text
                    display = BoolToDisplayString(value);
                    break;
                case ValueTypeType.DateTime:
                    display = DateToDisplayString(value);
                    break;
                case ValueTypeType.Password:
                    display = PasswordSetDisplayString(value);
                    break;
                case ValueTypeType.Thumbprint:
                    // Treats a non-empty value as base64 certificate bytes and shows the simple
                    // name of the issuer, which the true argument selects. Any decoding or loading
                    // failure is shown as Present instead.
                    if (value != string.Empty)
                    {
                        try
                        {
                            X509Certificate2 cert = new X509Certificate2(Convert.FromBase64String(value));
                            display = cert.GetNameInfo(X509NameType.SimpleName, true);
                        }
                        catch (Exception)
                        {
                            display = "Present";
                        }
                    }
                    else
                    {
                        display = "NotPresent";
                    }
                    break;
                case ValueTypeType.Enum: // Enum
                    display = EnumToDisplayString(value);
                    break;
                default:
                    display = value;
                    break;
            }
            return display;
        }

        /// <summary>
        /// Boolean.Parse accepts True or False in any letter case, with surrounding whitespace, and
        /// throws on any other text. That exception propagates out of the formatting call.
        /// </summary>
        private static String BoolToDisplayString(String value)
        {
            Boolean valueBool = Boolean.Parse(value);
            if (valueBool)
            {
                return "Enabled";
            }
            else
            {
                return "Disabled";
            }
        }
        /// <summary>
        /// Matches SET and NOT_SET in any letter case. Any other value, including actual password
        /// text, is shown as stars.
        /// </summary>
        private static String PasswordSetDisplayString(String value)
        {
            switch (value.ToUpper())
            {
                case "SET":
                    return "Set";
                case "NOT_SET":
                    return "Not Set";
            }
            return stringPasswordHidingStars;
        }

        /// <summary>
        /// A date that does not parse throws LocksmithValueException. A parsed date is shown as a
        /// two-digit day, abbreviated month and four-digit year, then a 12-hour time with its AM/PM
        /// designator, all using the current culture.
        /// </summary>
        private static String DateToDisplayString(String value)
        {
            DateTime dateTime;
            bool conversion = DateTime.TryParse(value, out dateTime);
            if (!conversion)
            {
                throw new LocksmithValueException("Value type can not be converted to type requested");
            }
            string date = dateTime.ToString("dd MMM yyyy | hh:mm:ss tt");
            return date;
        }

        /// <summary>
        /// Splits on '-' and rewrites only keys whose first part is IpAddress, so IpAddress-2
        /// becomes IP-2 and any text after a second dash is dropped. A bare IpAddress key without a
        /// dash makes tokens[1] throw.
        /// </summary>
        private static String ConvertACLKeyDisplayString(String key)
        {
            char[] delimiter = { '-' };
            string[] tokens = key.Split(delimiter);

            if (tokens[0].Equals("IpAddress"))
            {
                tokens[0] = "IP";
                key = "IP" + "-" + tokens[1];
            }

            return key;
        }

        /// <summary>
        /// Matches true and false in any letter case and maps them to Enabled and Disabled. Any
        /// other text is returned as given.
        /// </summary>
        private static String EnumToDisplayString(String value)
        {
            string enumAsString = string.Empty;
            switch (value.ToLower())
            {
                case "true":
                    enumAsString = "Enabled";
                    break;
                case "false":
                    enumAsString = "Disabled";
                    break;
                default:
                    enumAsString = value;
                    break;
            }
            return enumAsString;
        }      
    }
}
