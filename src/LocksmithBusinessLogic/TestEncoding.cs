/*
 * Holds one test encoding: its ID, a name, a label value and whether it is supported. Instances
 * are created from those four values or copied from another instance. Equality and hashing look
 * only at EncodingID, so two encodings with the same ID but different support flags or label
 * values count as the same entry in sets and dictionary keys.
 */
using System;

using Common;
namespace LocksmithBusinessLogic
{
    public class TestEncoding
    {
        
        bool isSupported=false;
        string encodingID=string.Empty;
        string dlName = string.Empty;
        LabelValue labelValue = new LabelValue(default(ValueContentsType), default(ValueTypeType));

        public TestEncoding(TestEncoding o)
        {
            encodingID = o.EncodingID;
            isSupported = o.IsSupported;
            labelValue = o.LabelValue;
            dlName = o.DLName;
        }

        public TestEncoding(string encodingID_in, string dlName_in, LabelValue labelValueVal_in, bool isSupported_in)
        {   
            encodingID = encodingID_in;
            dlName = dlName_in;
            labelValue = labelValueVal_in;
            isSupported = isSupported_in;
        }
        /// <summary>
        /// The hash matches Equals because both use only EncodingID. It throws if EncodingID is
        /// null, and changing the ID of an instance already used as a key strands it under its old
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.EncodingID.GetHashCode());
        }
        public override Boolean Equals(Object o)
        {
            // The exact-type check makes an instance of a subclass unequal to a base instance,
            // even when their IDs match.
            if (o == null || this.GetType() != o.GetType())
                return false;

            if (!this.EncodingID.Equals(((TestEncoding)o).EncodingID))
                return false;

            return true;
        }
        
            
        public string EncodingID
        {
            set
            {
                encodingID = value;
            }
            get
            {
                return encodingID;
            }
        }
        public string DLName
        {
            set
            {
                dlName = value;
            }
            get
            {
                return dlName;
            }
        }
        
        public bool IsSupported
        {
            set
            {
                isSupported = value;
            }
            get
            {
                return isSupported;
            }
        }
        public LabelValue LabelValue
        {
            set
            {
                labelValue = value;
            }
            get
            {
                return labelValue;
            }
        }

        /// <summary>
        /// Produces text such as "Test Encoding: X :True :" followed by the label value's string
        /// form.
        /// </summary>
        public override string ToString()
        {
            return ("Test Encoding: " + encodingID.ToString() + " :" + isSupported.ToString() + " :" + LabelValue.ValueAsString()  );
        }        
    }
}
